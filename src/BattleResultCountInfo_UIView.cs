using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The statistics of the battle just fought: damage, healing and damage taken of every role of
/// both teams, one line each; it closes back to the result.
/// </summary>
public class BattleResultCountInfo_UIView : BattleResult_BaseUIView
{
    public override void OnEscKeyCalled()
    {
        DesrtoyUIView_MySelf();
    }

    public void InitBattleResultInfo(Dictionary<RoleMain, BattleCountData> iPlayer, Dictionary<RoleMain, BattleCountData> iEnemy, eBattleType iBattleType)
    {
        FillTeam("Player_Text", iPlayer);
        FillTeam("Enemy_Text", iEnemy);
        SetButton("Btn_Close", OnEscKeyCalled);
    }

    private void FillTeam(string iName, Dictionary<RoleMain, BattleCountData> iTeam)
    {
        GameObject _go = GetGO(iName);
        if (_go == null || iTeam == null) return;
        Text _text = _go.GetComponent<Text>();
        if (_text == null) return;
        List<string> _lines = new List<string>();
        foreach (var _pair in iTeam)
        {
            _lines.Add(_pair.Key.RoleDataSetting.info.name + " " + _pair.Value.TotalDmg + " / " + _pair.Value.TotalHeal + " / " + _pair.Value.TotalTank);
        }
        _text.text = string.Join("\n", _lines.ToArray());
    }
}
