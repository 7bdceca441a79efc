/*
 * Shows the star promotion state of the RoleMainWithShred given to OnSettingLayout. The promote
 * button only plays a sound and calls the callback set by SetOnClickPromoteStarEvent; this popup
 * sends no request itself. Each star or text object is optional and is skipped when the prefab
 * lacks it.
 */
using System;
using UnityEngine;

/// <summary>
/// 角色升星: the role's stars now and after, the shards owned of those needed and the coin cost; the
/// promote button hands over to the role growth view's promote request.
/// </summary>
public class RoleGrowth_PromoteStar : RoleGrowth_PopupBase
{
    private Action m_onClickPromoteStarEvent;

    private GameObject m_star_Now;
    private GameObject m_star_Next;
    private GameObject m_txt_Shred;
    private GameObject m_txt_Cost;
    private GameObject m_btn_Promote;

    protected override void Awake()
    {
        base.Awake();
        m_star_Now = GetGO("Star_Now");
        m_star_Next = GetGO("Star_Next");
        m_txt_Shred = GetGO("Txt_Shred");
        m_txt_Cost = GetGO("Txt_Cost");
        m_btn_Promote = GetGO("Btn_Promote");
        if (m_btn_Promote != null)
        {
            m_btn_Promote.AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Promote;
        }
    }

    public void SetOnClickPromoteStarEvent(Action iOnClickPromoteStarEvent)
    {
        m_onClickPromoteStarEvent = iOnClickPromoteStarEvent;
    }

    public void OnSettingLayout(RoleMainWithShred iRoleWithShred)
    {
        int _star = iRoleWithShred.GetStar();
        bool _isFull = iRoleWithShred.IsFullStar();

        SetStars(m_star_Now, _star);
        // At full star both star rows show the same count. Otherwise the next row is one higher,
        // so 3 now shows 4 next.
        SetStars(m_star_Next, _isFull ? _star : _star + 1);
        if (m_txt_Shred != null)
        {
            // At full star the shard text shows the max phrase. Otherwise it fills the fraction
            // phrase with the shards owned and the shards required.
            m_txt_Shred.SetText(_isFull ? GetGameText(eGameText.UIPhrase.Global.max_text)
                : GetGameText(eGameText.UIPhrase.Global.fraction, iRoleWithShred.GetAmount_PromoteItem(), iRoleWithShred.GetAmount_ReqPromoteItem()));
        }
        if (m_txt_Cost != null)
        {
            // The cost shows the dashdash phrase at full star, and the plain coin number
            // otherwise.
            m_txt_Cost.SetText(_isFull ? GetGameText(eGameText.UIPhrase.Global.dashdash) : iRoleWithShred.GetPromoteCostCoin().ToString());
        }
    }

    private static void SetStars(GameObject iStarGO, int iStar)
    {
        if (iStarGO != null)
        {
            // StarAll is added on first use, so the star objects need no component set up in the
            // prefab.
            ExtendFunction.GetorAddComponent<StarAll>(iStarGO).SetStars(iStar);
        }
    }

    private void OnClick_Promote()
    {
        PlaySE("01_ClickInto");
        if (m_onClickPromoteStarEvent != null)
        {
            m_onClickPromoteStarEvent();
        }
    }
}
