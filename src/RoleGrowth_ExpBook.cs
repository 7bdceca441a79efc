/*
 * Lists the exp books from ItemModule under Root_Books, and a click spends one book on the role
 * selected in UIPreferecneModule through RoleGrowthNetWorkModule. m_reviewRole is set only by
 * OnSettingReviewRole, so the owner calls OnInitialSetting before clicks can work. The owner can
 * also set the particle and the level-up callback. After each request returns, the level text and
 * the whole book list are rebuilt, so the amounts shown follow the bag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 使用經驗書: the exp books in the bag; a click uses one of them on the role under review.
/// </summary>
public class RoleGrowth_ExpBook : RoleGrowth_PopupBase
{
    private ParticleSystem m_particle;
    private Action m_onRoleImproveLevelEvent;
    private RoleMain m_reviewRole;

    private GameObject m_root_Books;
    private GameObject m_txt_Lv;

    protected override void Awake()
    {
        base.Awake();
        m_root_Books = GetGO("Root_Books");
        m_txt_Lv = GetGO("Txt_Lv");
    }

    public void SetVFX_forUseExpBook(ParticleSystem iParticle)
    {
        m_particle = iParticle;
    }

    public void OnRoleImproveLevelEvent(Action iOnRoleImproveLevelEvent)
    {
        m_onRoleImproveLevelEvent = iOnRoleImproveLevelEvent;
    }

    public void OnInitialSetting()
    {
        OnSettingReviewRole();
    }

    /// <summary>重新讀取目前查看的角色與背包內的經驗書</summary>
    public void OnSettingReviewRole()
    {
        m_reviewRole = Singleton<UIPreferecneModule>.Ins.getClickRoleMainData();
        if (m_txt_Lv != null)
        {
            m_txt_Lv.SetText(eGameText.UIPhrase.Global.lv_text, m_reviewRole.Level);
        }
        if (m_root_Books == null) { return; }

        // Each refresh removes the previous cells before it adds one cell per book.
        for (int i = m_root_Books.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(m_root_Books.transform.GetChild(i).gameObject);
        }
        foreach (Item _book in Singleton<ItemModule>.Ins.GetItems(eItemUseType.expbooks))
        {
            // Each lambda captures its own copy, so a cell's amount and click stay tied to that
            // cell's book.
            Item _cacheBook = _book;
            GameObject _cell = new GameObject(_book.Name);
            Utility.AddChild(_cell, m_root_Books);
            _cell.AddComponent<CacheItemIcon_SubUI>().SetItem(_cacheBook, (ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(_cacheBook.amount);
                ExtendFunction.GetorAddComponent<BtnClickEvent>(iItemIcon.gameObject).OnBtnClickCall = () => OnClick_UseExpBook(_cacheBook);
            });
        }
    }

    private void OnClick_UseExpBook(Item iBook)
    {
        // Nothing happens when no books are left. At the maximum level a hint is shown instead of
        // a request.
        if (iBook.amount <= 0) { return; }
        if (m_reviewRole.IsExpFull())
        {
            HintViewMessge(eGameText.UIPhrase.CharacterGrowth.reach_max_lv);
            return;
        }

        PlaySE("04_ClickToUse1");
        // The level is kept from before the request so the callback can tell whether the book
        // raised it. Going from 9 to 10 fires the level-up event; staying at 9 does not.
        int _oldLv = m_reviewRole.Level;
        Singleton<RoleGrowthNetWorkModule>.Ins.RequestUseExpBook(m_reviewRole, iBook, 1, () =>
        {
            if (m_particle != null) { m_particle.Play(); }
            if (m_reviewRole.Level > _oldLv && m_onRoleImproveLevelEvent != null)
            {
                m_onRoleImproveLevelEvent();
            }
            OnSettingReviewRole();
        });
    }
}
