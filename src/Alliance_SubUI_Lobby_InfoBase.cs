/*
 * Fills the alliance lobby header from the lobby's domain data and lets members with edit rights
 * pick a new badge. OnSettingLayout must run first, because IsSameBadge and
 * OnEvent_ConfirmSelectedBadge read the lobby it stores. The badge picker is created through
 * Alliance_MainUI.OpenSelectBadge, kept in a field for later opens, and handed this header so it
 * can report the chosen badge back. A new badge goes to the server as an edit request, and the
 * icon changes only when that request answers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公會大廳上方的基本資料：徽章、名稱、等級、經驗與人數；有編輯權限時可以更換徽章。
/// </summary>
public class Alliance_SubUI_Lobby_InfoBase : SubUIBase
{
    private GameObject m_root_Badge;
    private GameObject m_root_SelectBadge;
    private GameObject m_txt_Name;
    private GameObject m_txt_Lv;
    private GameObject m_txt_Num;
    private GameObject m_img_Exp;
    private GameObject m_click_Badge;

    private Alliance_SubUI_Lobby m_subUI_Lobby;
    private Alliance_SubUI_SelectBadge m_selectBadgeUI;

    void Awake()
    {
        m_root_Badge = GetGO("Badge_Root");
        m_root_SelectBadge = GetGO("SelectBadge_parent");
        m_txt_Name = GetGO("Text_Name");
        m_txt_Lv = GetGO("Text_Lv");
        m_txt_Num = GetGO("Text_Num");
        m_img_Exp = GetGO("Img_Exp");
        m_click_Badge = GetGO("Btn_Badge");
        // The click is wired once here, so the button must already exist under the name
        // "Btn_Badge" when Awake runs.
        m_click_Badge.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_SelectBadge;
    }

    public void OnSettingLayout(Alliance_SubUI_Lobby iSubUI_Lobby)
    {
        m_subUI_Lobby = iSubUI_Lobby;
        Alliance_SubUI_Domain _domain = iSubUI_Lobby.Domain;

        m_root_Badge.GetorAddComponent<Alliance_MainUI.BadgeIcon>().SetIcon(_domain.Badge);
        ExtendFunction.SetText(m_txt_Name, _domain.MyAlliance.Name);
        ExtendFunction.SetText(m_txt_Lv, eGameText.UIPhrase.AllianceUI.sth_level, _domain.AllianceLV);
        ExtendFunction.SetText(m_txt_Num, _domain.MyAlliance.Counter_DivideMemberWithMax);

        // 經驗值表存的是累計值，顯示的是這一級已取得的部分
        AllianceModule _allianceModule = Singleton<AllianceModule>.Ins;
        // Example: if GetExpBy returns 1000 for the current level and AllianceExp is 1300, _expNow
        // is 300.
        int _expNow = _domain.AllianceExp - _allianceModule.GetExpBy(_domain.AllianceLV);
        int _expNext = _allianceModule.GetExp_ToNextLv(_domain.AllianceLV + 1);
        // Continuing the example, an _expNext of 500 gives a fill of 0.6. When _expNext is zero or
        // less, the bar is drawn full instead of dividing by it.
        SetImageFillment(m_img_Exp.GetComponent<Image>(), _expNext <= 0 ? 1f : Mathf.Clamp01(_expNow / (float)_expNext));

        // The badge button is shown only when IsCanEditBoard allows it, so OnClick_SelectBadge
        // cannot be reached otherwise.
        m_click_Badge.SetActive(_domain.IsCanEditBoard());
    }

    public bool IsSameBadge(BadgeInfo iBadge)
    {
        // Returns false before OnSettingLayout has run or when the domain has no badge. Otherwise
        // badges match by SettingID through BadgeInfo.IsSameBadge.
        return m_subUI_Lobby != null && m_subUI_Lobby.Domain.Badge != null && m_subUI_Lobby.Domain.Badge.IsSameBadge(iBadge);
    }

    /// <summary>選好新徽章後送出修改，伺服器回應後刷新</summary>
    public void OnEvent_ConfirmSelectedBadge(BadgeInfo iBadge)
    {
        // Choosing the badge already in use sends no request.
        if (IsSameBadge(iBadge))
        {
            return;
        }
        AllianceNetWorkModule.EditReq _editReq = AllianceNetWorkModule.EditReq.ToBadgeReq(iBadge);
        // The icon is set in the response action, so it changes only after the server replies, not
        // when the badge is picked.
        _editReq.ResponseAction += () =>
        {
            m_root_Badge.GetorAddComponent<Alliance_MainUI.BadgeIcon>().SetIcon(iBadge);
        };
        m_subUI_Lobby.Domain.Require_EditInfo(_editReq);
    }

    private void OnClick_SelectBadge()
    {
        PlaySE("01_ClickInto");
        // The stored picker is null on the first open. The callback keeps the picker it gets and
        // sets it up with this header.
        Alliance_MainUI.OpenSelectBadge(m_selectBadgeUI, m_root_SelectBadge, (Alliance_SubUI_SelectBadge iSelectBadgeUI) =>
        {
            m_selectBadgeUI = iSelectBadgeUI;
            iSelectBadgeUI.OnSettingLayout(this);
        });
    }
}
