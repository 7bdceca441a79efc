using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill line of the skill detail that a long press on a hero button shows in battle.
/// </summary>
public class SkillDetailInfoMember
{
    public GameObject SkillContentRoot;
    public GameObject SkillIconRoot;
    public GameObject SkillName;
    public GameObject SkillLv;
    public GameObject SKillContent;
    public GameObject SkillCast;
    public Text SkillCastText;

    /// <summary>Fills the line with the skill, or hides it when there is none.</summary>
    public void SetSkill(Skill iSkill, RoleMain iRole)
    {
        if (iSkill == null || iSkill.SkillData == null)
        {
            SkillContentRoot.SetActive(false);
            return;
        }
        SkillContentRoot.SetActive(true);
        SetText(SkillName, iSkill.GetSkillNameWithType());
        SetText(SkillLv, "Lv." + iSkill.Level);
        SetText(SKillContent, iSkill.SkillData.N_Get_SkillDes(iSkill, iRole, true));
        int _sp = iSkill.GetSkillSpCost();
        SkillCast.SetActive(_sp > 0);
        if (SkillCastText != null)
        {
            SkillCastText.text = _sp.ToString();
        }
    }

    private static void SetText(GameObject iGo, string iText)
    {
        if (iGo == null) return;
        Text _text = iGo.GetComponent<Text>();
        if (_text != null)
        {
            _text.text = iText;
        }
    }
}
