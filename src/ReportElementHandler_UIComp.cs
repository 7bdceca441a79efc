/*
 * Fills one battle-report row. Awake looks up eight child objects in eMain order and hides the
 * rank group, and Start writes the fighting-power label. OnSettingLayout activates a copied row
 * and sets the win or loss icon, the opponent's name, power, time and player icon.
 */
using UnityEngine;

/// <summary>
/// 爭霸賽戰報列表的一列：對手名稱、戰力、勝負、時間與頭像。
/// 由 Global_MainUI_BattleReport 加在範本上，複製出的每一列再以 OnSettingLayout 填入戰報。
/// </summary>
public class ReportElementHandler_UIComp : SubUIBase
{
    /// <summary>順序需與 Awake 中的物件名稱相同</summary>
    enum eMain
    {
        TxtObj_PlayerName,
        Txt_FightingPowerValue,
        IconObj_Success,
        IconObj_Failure,
        TxtObj_ReportTime,
        RootObj_PlayerIcon,
        Txt_FightingPower,
        Group_Rank,
    }

    GameObject[] m_layout_MainGOs;
    GameObject Layout(eMain ieMain)
    {
        // The enum value is the array index, so eMain and the name array in Awake must keep the
        // same length and order.
        return m_layout_MainGOs[(int)ieMain];
    }

    void Awake()
    {
        // The eighth name, "Rank", maps to Group_Rank, which Awake hides right after the lookup.
        m_layout_MainGOs = GetGOs(new string[] { "ReportName_Text", "FightingForce_Text", "Success_img", "Failure_img", "Repor_Time", "Icon", "Title_Text1", "Rank" });
        // 爭霸賽戰報沒有名次變化
        Layout(eMain.Group_Rank).SetActive(false);
    }

    void Start()
    {
        ExtendFunction.SetText(Layout(eMain.Txt_FightingPower), eGameText.UIPhrase.PvPUI.team_fight_power);
    }

    public void OnSettingLayout(PvPNetWorkModule.BattleReport iReport)
    {
        // 範本是隱藏的，複製出來的列要打開
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Exactly one of the two result icons is shown for each report.
        Layout(eMain.IconObj_Success).SetActive(iReport.IsWin);
        Layout(eMain.IconObj_Failure).SetActive(!iReport.IsWin);
        ExtendFunction.SetText(Layout(eMain.TxtObj_PlayerName), iReport.Name);
        ExtendFunction.SetText(Layout(eMain.Txt_FightingPowerValue), iReport.FightingPower.ToString());
        ExtendFunction.SetText(Layout(eMain.TxtObj_ReportTime), iReport.Time);
        // GetorAddComponent lets a reused row keep a single icon component instead of adding
        // another one.
        ExtendFunction.GetorAddComponent<CachePlayerIcon_SubUI>(Layout(eMain.RootObj_PlayerIcon)).SetBehalfRole(iReport.PlayerIcon);
    }
}
