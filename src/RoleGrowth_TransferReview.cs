/*
 * Shows a five-row comparison of the role's abilities before and after the quality step. The data
 * comes from the ReviewEnhanceData passed to SetReviewTransferData, and OnSettingLayout must run
 * after that call. The back button and the back key both play the back sound, then dismiss with
 * the animation and destroy the view.
 */
using System;
using UnityEngine;

/// <summary>
/// 進化預覽: each ability of the role now and after the quality step, over the preview of the next
/// step's model (shown by the role growth view).
/// </summary>
public class RoleGrowth_TransferReview : MainUIBase
{
    private ReviewEnhanceData m_reviewData;

    /// <summary>
    /// These are the row roots in order. Index i pairs with the i-th entry of the ability array
    /// built in OnSettingLayout, so the two must keep the same length and order.
    /// </summary>
    private static readonly string[] const_AbilityRoots = { "Ability_1", "Ability_2", "Ability_3", "Ability_4", "Ability_5" };

    #region MainUIBase Methods
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        OnClick_Back();
    }
    public override void OnUIMessage(params object[] iObject)
    {
    }
    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }
    #endregion

    void Awake()
    {
        GameObject _back = GetGO("Btn_Back");
        if (_back != null)
        {
            _back.AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Back;
        }
    }

    void Start()
    {
        UIInitEnd();
    }

    public void SetReviewTransferData(ReviewEnhanceData iReviewData)
    {
        m_reviewData = iReviewData;
    }

    public void OnSettingLayout()
    {
        // This runs before any ability field is read. The rows then show damage, HP, major
        // attribute, physical defence and magic defence, each with Name, Current and Enhance.
        m_reviewData.SetRoleBaseInfoInPhase();
        ReviewEnhanceData.Ability_Enhance[] _abilities = new ReviewEnhanceData.Ability_Enhance[]
        {
            m_reviewData.EnhanceAbility_Dmg, m_reviewData.EnhanceAbility_Hp, m_reviewData.EnhanceAbility_MajorAttribute,
            m_reviewData.EnhanceAbility_PDef, m_reviewData.EnhanceAbility_MDef,
        };
        for (int i = 0; i < const_AbilityRoots.Length; i++)
        {
            GameObject _root = GetGO(const_AbilityRoots[i]);
            // A missing row root is skipped, and inside a row each missing column text is skipped
            // too.
            if (_root == null) { continue; }
            SetTextIfExist(GetGO(_root.transform, "NameColume"), _abilities[i].Name);
            SetTextIfExist(GetGO(_root.transform, "ValueColume1"), _abilities[i].Current);
            SetTextIfExist(GetGO(_root.transform, "ValueColume2"), _abilities[i].Enhance);
        }
    }

    private static void SetTextIfExist(GameObject iGO, string iText)
    {
        if (iGO != null) { iGO.SetText(iText); }
    }

    public void OnClick_Back()
    {
        PlaySE("02_ClickBack");
        OnUIDismiss(() => { DesrtoyUIView_MySelf(); });
    }
}
