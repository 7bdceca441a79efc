/*
 * Lists every effect on the player team's actors in the page's first Text child, one line per
 * effect as "role name : effect word", and wires the close button to Close. ShowBuff stores the
 * cancel callback, and Close only calls whatever callback is stored, so Close does nothing until
 * ShowBuff has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause page that lists the effects on the player's heroes (opened from the battle's buff
/// button while the battle waits); closing it resumes the battle.
/// </summary>
public class Battle_BuffSubUIView : SubUIBase
{
    private Action mCancelCallBack;

    public void ShowBuff(Action iCancelCallBack)
    {
        mCancelCallBack = iCancelCallBack;

        Text _list = GetComponentInChildren<Text>();
        if (_list != null)
        {
            List<string> _lines = new List<string>();
            Actor[] _players = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
            if (_players != null)
            {
                foreach (Actor _actor in _players)
                {
                    if (_actor == null) continue;
                    foreach (TimeToEffect _effect in Singleton<SkillEffectManager>.Ins.GetActorEffectList(_actor))
                    {
                        // Effects with no skill effect, or cancelled by another skill
                        // (BeOtherSkillCancle), are left out.
                        if (_effect == null || _effect.skillEffect == null || _effect.BeOtherSkillCancle) continue;
                        _lines.Add(_actor.memberData.RoleName + " : " + _effect.skillEffect.effectType.showWord);
                    }
                }
            }
            // With no players or no effects the text becomes empty.
            _list.text = string.Join("\n", _lines.ToArray());
        }

        GameObject _close = GetGO("Btn_Close");
        if (_close != null)
        {
            ExtendFunction.GetorAddComponent<BtnClickEvent>(_close).OnBtnClickCall = Close;
        }
    }

    public void Close()
    {
        if (mCancelCallBack != null)
        {
            // Clearing the field before the call means a second click, or a Close made from inside
            // the callback, finds nothing and cannot resume twice.
            Action _callBack = mCancelCallBack;
            mCancelCallBack = null;
            _callBack();
        }
    }
}
