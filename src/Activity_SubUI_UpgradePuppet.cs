/*
 * Shows a panel that compares a training level with the next one (level and per-minute experience)
 * and shows the cost of that step, then passes the diamond-button press to a callback supplied
 * from outside. Awake wires both buttons once, CheckUpgradePuppetInfo fills in and shows the
 * panel, and RegisterUpgradeClickEvent must run before the diamond button is pressed, because the
 * handler invokes the stored delegate directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UISpace;

public class Activity_SubUI_UpgradePuppet : SubUIBase
{
    /// <summary>
    /// The enum ordinals index m_ary_rootGameObjs, so this order must match the name array passed
    /// to GetGOs in Awake.
    /// </summary>
    enum eLayout
    {
        Btn_back,
        Text_lvBefore,
        Text_levelup,
        Text_effectBefore,
        Text_effectup,
        Btn_diamond,
    }

    GameObject[] m_ary_rootGameObjs;

    Action m_clickAction;


    GameObject LayoutObj(eLayout ieLayout)
    {
        return m_ary_rootGameObjs[(int)ieLayout];
    }

    void Awake()
    {
        m_ary_rootGameObjs = GetGOs(this.transform, new string[]
        {
            "Btn_back",
            "Text_lvbefore",
            "Text_levelup",
            "Text_effectbefore",
            "Text_effectup",
            "Btn_diamond",
        });
        // The back button only hides the panel; the lambda ignores its int and string arguments.
        LayoutObj(eLayout.Btn_back).AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, (iBool, iValue) =>
        {
            OnCloseSubUI();
        }, "-1");
        LayoutObj(eLayout.Btn_diamond).GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, (iBool, iValue) =>
        {
            m_clickAction();
        }, "-1");
    }

    public void OnCloseSubUI()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both rows are looked up by trainingLV: for iPuppetLv 3, rows 3 and 4 are read, the left
    /// texts show level 3, the right texts show level 4, and the price is the amount from the
    /// level-3 row.
    /// </summary>
    public void CheckUpgradePuppetInfo(int iPuppetLv)
    {
        this.gameObject.SetActive(true);
        var uCurrentTrainingBaseData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TrainingBaseData>(ExcelEnum.TrainingBaseData.trainingLV, iPuppetLv);
        var uNextTrainingBaseData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<TrainingBaseData>(ExcelEnum.TrainingBaseData.trainingLV, iPuppetLv + 1);
        LayoutObj(eLayout.Text_lvBefore).SetText(eGameText.UIPhrase.Global.lv_text, uCurrentTrainingBaseData.trainingLV);
        LayoutObj(eLayout.Text_levelup).SetText(eGameText.UIPhrase.Global.lv_text, uNextTrainingBaseData.trainingLV);
        LayoutObj(eLayout.Text_effectBefore).SetText(eGameText.UIPhrase.TrainingUI.form_per_minute, uCurrentTrainingBaseData.trainingExp);
        LayoutObj(eLayout.Text_effectup).SetText(eGameText.UIPhrase.TrainingUI.form_per_minute, uNextTrainingBaseData.trainingExp);
        GetGO(LayoutObj(eLayout.Btn_diamond).transform, "Text_Number").SetText(uCurrentTrainingBaseData.amount.ToString());
        GetGO(LayoutObj(eLayout.Btn_diamond).transform, "ConfrimBtn_Text").SetText(eGameText.UIPhrase.Global.Confirm_text);
    }

    public void RegisterUpgradeClickEvent(Action iClickAction)
    {
        m_clickAction = iClickAction;
    }
}
