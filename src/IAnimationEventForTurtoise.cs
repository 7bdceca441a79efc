/*
 * Stages a close-up of one player actor in three steps. ShowOff moves the chosen actor onto the
 * ActiveSkill layer and turns on a dedicated camera. Show2D then fills and shows a canvas with
 * that actor's title, name and skill name. BackToDef turns both cameras off and returns every
 * player to the Actor layer. The actor picked by ShowOff is kept in mActor, which Show2D needs in
 * order to show anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAnimationEventForTurtoise : MonoBehaviour {

    public Camera ShowOffCamera;
    public Camera ShowOff2DCamera;

    public GameObject ShowOff2D;

    public Text JobTitle;
    public Text Name;
    public Text SkillName;

    /// <summary>
    /// Set only by ShowOff and not cleared by BackToDef, so Show2D reads the actor from the latest
    /// successful ShowOff.
    /// </summary>
    private Actor mActor;

    private void ShowOff(int iNum)
    {
        Actor[] players = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Both, -1);        

        // An index outside the player list changes no layers and leaves mActor as it was, yet the
        // camera below is still turned on.
        if ((iNum >= 0) && (iNum < players.Length))
        {
            for (int i = 0; i < players.Length; i++)
            {
                if (i == iNum)
                {
                    if (players[i] != null)
                    {
                        mActor = players[i];
                        players[i].ChangeGameObjToLayer(SkillEnum.eSkillType.none,"ActiveSkill",null, true);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }

        if(ShowOffCamera != null)
        {
            ShowOffCamera.gameObject.SetActive(true);
            ShowOffCamera.enabled = true;
        }
    }

    private void Show2D()
    {
        // Without both the canvas object and an actor from ShowOff, nothing is shown.
        if(ShowOff2D != null && mActor != null)
        {
            Canvas mCanvas = ShowOff2D.GetComponent<Canvas>();
            if(mCanvas != null)
            {
                mCanvas.worldCamera = ShowOff2DCamera;
                if(ShowOff2DCamera != null)
                {
                    ShowOff2DCamera.gameObject.SetActive(true);
                    ShowOff2DCamera.enabled = true;
                }

                // Role data is looked up by the actor's RoleMainID. If no entry is found, the
                // texts keep their old values, but the canvas still appears.
                RoleMainData thisData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleMainData>(ExcelEnum.RoleMainData.roleMainID,mActor.memberData.RoleMainID);
                if(thisData != null)
                {
                    if(JobTitle != null)
                    {
                        JobTitle.text = thisData.qualityTitle;
                    }
                    if(Name != null)
                    {
                        Name.text = thisData.info.name;
                    }
                    if(SkillName != null)
                    {
                        // The skill name comes from slot 2 of the actor's current skill set.
                        SkillName.text = mActor.memberData.ActorSkills[2].SkillData.skillName;
                    }
                }
                ShowOff2D.gameObject.SetActive(true);
            }        
        }
    }

    private void BackToDef()
    {
        if (ShowOffCamera != null)
        {
            ShowOffCamera.gameObject.SetActive(false);
            ShowOffCamera.enabled = false;
        }
        if (ShowOff2DCamera != null)
        {
            ShowOff2DCamera.gameObject.SetActive(false);
            ShowOff2DCamera.enabled = false;
        }

        // Resets every player, not just mActor, so any actor moved earlier is restored.
        Actor[] players = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Both, -1);

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] != null)
            {
                players[i].ChangeGameObjToLayer(SkillEnum.eSkillType.none,"Actor",null, true);
            }
        }
    }
}
