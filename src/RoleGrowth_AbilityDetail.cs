using UnityEngine;

/// <summary>
/// 能力詳細: every battle number of the role under review (RoleMain.GetBattleNumber), one text per
/// number, named after the RoleDataBase field.
/// </summary>
public class RoleGrowth_AbilityDetail : SubUIBase
{
    public void SetReviewRoleAbilityDetail(RoleMain iRole)
    {
        if (!iRole.IsBattleBaseBeCalculate())
        {
            BattleValueFormula.Ins.InitRoleInfo(iRole, iRole.ExtraPowerRate);
        }
        RoleDataBase _numbers = iRole.GetBattleNumber();
        foreach (System.Reflection.FieldInfo _field in typeof(RoleDataBase).GetFields())
        {
            GameObject _text = GetGO(_field.Name);
            if (_text == null) { continue; }
            object _value = _field.GetValue(_numbers);
            _text.SetText(_value is float ? ((float)_value).ToString("0.##") : _value.ToString());
        }
    }
}
