using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the feature icons of an active skill (interrupt, combo start, combo end, from
/// RPSUtility.Logic.GetSkillUsageType) under this object. The callback gets each icon made, or null
/// when the skill has no feature.
/// </summary>
public class AttackTypeController : MonoBehaviour
{
    private const string const_IconAssetID = "SkillFeature_{0}";

    public void AddAttackPrefab(Skill iSkill, Action<GameObject> iCreateOverCallBack)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        List<eActiveSkillType> _types = RPSUtility.Logic.GetSkillUsageType(iSkill);
        if (_types.Count == 0)
        {
            if (iCreateOverCallBack != null) { iCreateOverCallBack(null); }
            return;
        }

        foreach (eActiveSkillType _type in _types)
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(string.Format(const_IconAssetID, _type), (GameObject iIcon) =>
            {
                if (iIcon != null)
                {
                    if (this == null)
                    {
                        Destroy(iIcon);
                        return;
                    }
                    Utility.AddChild(iIcon, gameObject);
                }
                if (iCreateOverCallBack != null) { iCreateOverCallBack(iIcon); }
            }, true);
        }
    }
}
