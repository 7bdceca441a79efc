/*
 * Lets a player name a new alliance, pick a badge and request its creation. The badge picker is
 * the shared one from Alliance_MainUI.OpenSelectBadge, and it reports the choice back through
 * OnEvent_ConfirmSelectedBadge. OnClick_Create runs its local checks in a fixed order before any
 * request goes out. On success it hands control to Alliance_SubUI_First, which moves the main UI
 * to the domain.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 創建公會：輸入公會名稱、選擇徽章，達到等級並付得起費用時向伺服器創建。
/// </summary>
public class Alliance_SubUI_Create : SubUIBase
{
    private InputField m_input_Name;
    private GameObject m_root_Badge;
    private GameObject m_root_SelectBadge;
    private GameObject m_txt_Cost;
    private Alliance_SubUI_SelectBadge m_selectBadgeUI;

    private Alliance_SubUI_First m_subUI_First;
    /// <summary>
    /// The currently chosen badge, kept across reopenings of the page and sent with the create
    /// request.
    /// </summary>
    private BadgeInfo m_badge;

    void Awake()
    {
        m_input_Name = GetGO("InputField_Name").GetComponent<InputField>();
        m_root_Badge = GetGO("Badge_Root");
        m_root_SelectBadge = GetGO("SelectBadge_parent");
        m_txt_Cost = GetGO("Text_Cost");

        GetGO("Btn_Badge").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_SelectBadge;
        GetGO("Btn_Create").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Create;
        ExtendFunction.SetText(GetGO(GetGO("Btn_Create").transform, "Text"), eGameText.UIPhrase.AllianceUI.create_alliance);
    }

    public void OnSettingLayout(Alliance_SubUI_First iSubUI_First)
    {
        m_subUI_First = iSubUI_First;
        gameObject.SetActive(true);

        // The cost text is refreshed on every opening, but the default badge is set only the first
        // time, so a badge chosen earlier survives closing and reopening the page.
        ExtendFunction.SetText(m_txt_Cost, Singleton<AllianceModule>.Ins.GetCost_CreateAlliance().amount.ToString());
        if (m_badge == null)
        {
            SetBadge(Singleton<AllianceModule>.Ins.DefaultBadgeInfo());
        }
    }

    public bool IsSameBadge(BadgeInfo iBadge)
    {
        // False while no badge has been chosen yet.
        return m_badge != null && m_badge.IsSameBadge(iBadge);
    }

    public void OnEvent_ConfirmSelectedBadge(BadgeInfo iBadge)
    {
        SetBadge(iBadge);
    }

    private void SetBadge(BadgeInfo iBadge)
    {
        m_badge = iBadge;
        // BadgeIcon skips the rebuild when the same badge is set again.
        m_root_Badge.GetorAddComponent<Alliance_MainUI.BadgeIcon>().SetIcon(iBadge);
    }

    private void OnClick_SelectBadge()
    {
        PlaySE("01_ClickInto");
        // The stored picker is passed in so that its prefab is built only on the first click.
        Alliance_MainUI.OpenSelectBadge(m_selectBadgeUI, m_root_SelectBadge, (Alliance_SubUI_SelectBadge iSelectBadgeUI) =>
        {
            m_selectBadgeUI = iSelectBadgeUI;
            iSelectBadgeUI.OnSettingLayout(this);
        });
    }

    /// <summary>名稱不可空白也不可超過長度上限，玩家等級與創建道具都要足夠</summary>
    private void OnClick_Create()
    {
        // The name is trimmed before every check, so "  abc " is sent as "abc" with length 3, and
        // a name of only spaces counts as empty.
        string _name = m_input_Name.text.Trim();
        if (string.IsNullOrEmpty(_name))
        {
            HintViewMessge(eGameText.UIPhrase.HintTip.tip_input_keyword);
            return;
        }
        if (_name.Length > Singleton<AllianceModule>.Ins.MaxLength_CreateAllianceName())
        {
            HintViewMessge(eGameText.UIPhrase.HintTip.tip_text_cant_overstep);
            return;
        }
        if (Singleton<PlayerModule>.Ins.lv < Singleton<AllianceModule>.Ins.RequestPlayerLv_ToCreateAlliance())
        {
            // The required level is read again to fill the hint; for example, a level-10 player
            // against a requirement of 15 sees 15.
            HintViewMessge(string.Format(GetGameText(eGameText.UIPhrase.AllianceUI.recruit_limit_lv), Singleton<AllianceModule>.Ins.RequestPlayerLv_ToCreateAlliance()));
            return;
        }
        if (Singleton<AllianceModule>.Ins.IsNotEnoughItemToCreateAlliance())
        {
            // A missing creation cost opens a dialog naming the cost item, instead of showing a
            // hint.
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty,
                string.Format(GetGameText(eGameText.DialogSentence.message_something_not_enought), Singleton<AllianceModule>.Ins.GetCost_CreateAlliance().Name), null);
            return;
        }

        PlaySE("04_ClickToUse1");
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<AllianceNetWorkModule>.Ins.Request_CreateAlliance(_name, m_badge, (bool iIsSuccess) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            // On failure only the loading view is hidden, and the page stays open with the entered
            // name.
            if (iIsSuccess)
            {
                m_subUI_First.OnCreateAllianceSuccess();
            }
        });
    }
}
