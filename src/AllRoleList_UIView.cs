/*
 * Shows every role that has costumes in a recycling vertical scroll list, where each visible cell
 * gets a RoleIcon_UIView filled with that role's data and the shared click callback. Awake must
 * run first: it loads the role list, wires the filter button and sets up the scroll rect with a
 * hidden template and OnIconShow as its fill callback. UpdateList then sizes the list to m_allRole
 * and rebuilds it from the top. The filter button swaps m_allRole for a level-sorted copy and
 * calls UpdateList again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AllRoleList_UIView : SubUIBase
{
    enum enumObjects
    {
        Btn_Filter,
        Btn_skinshop_hero,
        content,
        mask,
    }
    List<RoleMain> m_allRole;
    GameObject m_defaultRoleItem;
    GameObject m_roleListTop;
    List<RoleIcon_UIView> m_roleList;
    private Action<RoleMain> clickEvent;

    GameObject m_skinRotate;
    GameObject m_3dModel;
    LoopVerticalScrollRect m_loopScrollRect;


    void Awake()
    {
        m_allRole = Singleton<CostumeModule>.Ins.GetRoleListWithCostume();
        // The names go in enum order and the results are read back by casting enum members to int,
        // so the enum order must match the array positions.
        GameObject[] goes = GetGOs(Enum.GetNames(typeof(enumObjects)));
        m_defaultRoleItem = goes[(int)enumObjects.Btn_skinshop_hero];
        m_roleListTop = goes[(int)enumObjects.content];
        m_roleList = new List<RoleIcon_UIView>();

        BtnClickEvent _btn = goes[(int)enumObjects.Btn_Filter].GetComponent<BtnClickEvent>();
        if (_btn == null)
        {
            _btn = goes[(int)enumObjects.Btn_Filter].AddComponent<BtnClickEvent>();
        }
        _btn.OnBtnClickCall = OnFilterClick;

        m_loopScrollRect = goes[(int)enumObjects.mask].GetComponent<LoopVerticalScrollRect>();
        if (m_loopScrollRect == null)
            m_loopScrollRect = goes[(int)enumObjects.mask].AddComponent<LoopVerticalScrollRect>();

        // The template stays hidden so that only the copies the scroll rect makes are seen.
        m_defaultRoleItem.SetActive(false);
        m_loopScrollRect.InitLoopScrollRect(m_defaultRoleItem, OnIconShow);
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    public void UpdateList()
    {
        // Before Awake has run, both fields are null and the call does nothing.
        if (m_loopScrollRect != null && m_allRole != null)
        {
            m_loopScrollRect.totalCount = m_allRole.Count;
            m_loopScrollRect.RefillCells(0);
        }
    }

    private void OnFilterClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        // The list is sorted by level, highest first, and the callback replaces m_allRole and
        // redraws.
        Singleton<RoleMainModule>.Ins.GetRoleSequenceUIView(Singleton<CostumeModule>.Ins.GetRoleListWithCostume(), (iRoleMainList) =>
        {
            m_allRole = iRoleMainList;
            UpdateList();
        }, eSequenceCondition.LV, eSequenceOrder.Down);
    }


    public void SetItemClickEvent(Action<RoleMain> _clickEvent)
    {
        clickEvent = _clickEvent;
    }

    private void On3dModelClick()
    {
        if (m_3dModel == null)
            return;
        var animator = m_3dModel.GetComponent<Animator>();
        // The integer Range leaves out its max, so index is 1 to 99 and Victory plays for 1 to 4,
        // about 4 clicks in 99.
        var index = UnityEngine.Random.Range(1, 100);
        if (index < 5)
        {
            animator.Play("Victory");
        }
        else
        {
            animator.Play("NormalAttack");
        }
        if (animator.runtimeAnimatorController != null && animator.runtimeAnimatorController.animationClips != null)
        {
            // The wait uses the length of the controller's first clip.
            var currentClip = animator.runtimeAnimatorController.animationClips[0];
            var time1 = currentClip.length;
            StartCoroutine(AnimatorPlayIdle(animator, time1));
        }
    }

    IEnumerator AnimatorPlayIdle(Animator actor, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The animator may be destroyed during the wait, so it is checked before the crossfade.
        if (actor != null)
        {
            actor.CrossFade("StandbyFight", 0.3f);
        }
    }

    #region 循环列表

    private void OnIconShow(Transform iItem, int iIdx)
    {
        var _icon = iItem.GetComponent<RoleIcon_UIView>();
        if (_icon == null)
        {
            _icon = iItem.gameObject.AddComponent<RoleIcon_UIView>();
        }
        // iIdx indexes the current m_allRole, so after a re-sort the cells show the new order.
        _icon.SetupRoleData(m_allRole[iIdx], clickEvent);
    }
    #endregion
}
