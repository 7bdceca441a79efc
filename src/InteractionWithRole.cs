using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 與角色互動: the role's dialogue rows (RoleDialogData whose roleDialogId is the role's info ID)
/// are played one after another on each interaction: the line shows in the bubble, the model plays
/// the row's action and the row's voice sounds.
/// </summary>
public class InteractionWithRole : SubUIBase
{
    private RoleMain m_role;
    private List<RoleDialogData> m_lzt_Dialog = new List<RoleDialogData>();
    private int m_nextDialogIdx;
    private GameObject m_dialogBubble;
    private GameObject m_dialogText;

    void Awake()
    {
        m_dialogBubble = GetGO("Dialog");
        m_dialogText = GetGO("Dialog_Text");
        CloseRoleInteractionDialogue();
    }

    public void SetRole(RoleMain iRole)
    {
        m_role = iRole;
        m_nextDialogIdx = 0;
        m_lzt_Dialog = Singleton<SettingsModule>.Ins.GetSettingsData<RoleDialogData>().Where(iDialog => iDialog.roleDialogId == iRole.RoleInfoID).ToList();
        CloseRoleInteractionDialogue();
    }

    public bool IsExistDialog()
    {
        return m_role != null && m_lzt_Dialog.Count > 0;
    }

    /// <summary>播放下一句對話</summary>
    public void Interaction(GameObject iRole3DModel)
    {
        if (!IsExistDialog()) { return; }

        RoleDialogData _dialog = m_lzt_Dialog[m_nextDialogIdx];
        m_nextDialogIdx = (m_nextDialogIdx + 1) % m_lzt_Dialog.Count;

        if (m_dialogBubble != null) { m_dialogBubble.SetActive(true); }
        if (m_dialogText != null) { m_dialogText.SetText(_dialog.roleDialogText); }

        if (iRole3DModel != null && !string.IsNullOrEmpty(_dialog.roleAction) && _dialog.roleAction != "-1")
        {
            Animator _animator = iRole3DModel.GetComponentInChildren<Animator>();
            if (_animator != null) { _animator.CrossFade(_dialog.roleAction, 0.3f); }
        }
        if (!string.IsNullOrEmpty(_dialog.roleVoive) && _dialog.roleVoive != "-1")
        {
            Singleton<SoundModule>.Ins.PlaySE(_dialog.roleVoive);
        }
    }

    public void CloseRoleInteractionDialogue()
    {
        if (m_dialogBubble != null) { m_dialogBubble.SetActive(false); }
    }
}
