/*
 * Fills one row of a sweep result with a heading and reward icons. Awake finds the base text and
 * money objects, hides them, and looks up as many Reward_Icon slots as RewardList has children.
 * Init shows the heading, either a numbered sweep title or the extra-reward text. It then calls
 * SetGetObjClass, which places item, equipment and role icons into consecutive slots through
 * GlobalIconModule callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using com.teldatia.game.protobuf;

public class SweepRewardCell_SubUI : SubUIBase 
{
	private enum eStage_SweepRewardBase_ObjGroup
	{
		None = -1,
		Txt_Nember,     // 掃蕩通常中的文字內容
		Txt_EXP,        //掃蕩中獲得的EXP
		Txt_Money,      //掃蕩中獲得的錢
		Obj_Money,      //掃蕩的獲得物品項
        Obj_rewardPos,   //掃蕩中獲得物品項的母集
		MAX,
	}

    private enum eStage_SweepRewardObj_ObjGroup
    {
        None = -1,
        Obj_Item1,
        Obj_Item2,
        Obj_Item3,
        Obj_Item4,
        Obj_Item5,
        Obj_Item6,
        Obj_Item7,
        Obj_Item8,
        Obj_Item9,
        Obj_Item10,
        Obj_Item11,
        Obj_Item12,
        MAX,
    }

    protected GameObject[] m_gameObjectList;
    protected GameObject[] m_RewardList;

    //同行的道具
    private string[] m_rewardPos = { "Reward_Icon_1", "Reward_Icon_2", "Reward_Icon_3", "Reward_Icon_4", 
                                       "Reward_Icon_5", "Reward_Icon_6", "Reward_Icon_7", "Reward_Icon_8", 
                                       "Reward_Icon_9", "Reward_Icon_10", "Reward_Icon_11", "Reward_Icon_12" };
	
	void Start()
    {

    }
	
	void Awake()
	{
        // The names follow eStage_SweepRewardBase_ObjGroup order, because that enum indexes the
        // result.
        m_gameObjectList = GetGOs(
                "SweepReward_Title_Text",
                "Exp_Text",
                "Moeny_Text",
                "Moeny_Img",
                "RewardList"
                );

        // The child count sets how many slot names are looked up; eight children look up
        // Reward_Icon_1 to Reward_Icon_8. The count must be at most twelve, the length of
        // m_rewardPos.
        int rewardCount = m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Obj_rewardPos].transform.childCount;
        List<string> objectNeedFind = new List<string>();

        for (int i = 0; i < rewardCount; i++)
        {
            objectNeedFind.Add(m_rewardPos[i]);
        }

        m_RewardList = GetGOs(objectNeedFind.ToArray());

        // Everything except RewardList starts hidden. Init shows only the heading, so EXP and
        // money stay hidden.
        m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Txt_Nember].SetActive(false);
        m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Txt_EXP].SetActive(false);
        m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Txt_Money].SetActive(false);
        m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Obj_Money].SetActive(false);
    }

    
    void SetGetObjClass(GetObjClass iGetObjClass)
    {
        // rewardNum is the next free slot. Every counted reward takes one slot, so the total
        // across all lists must fit in m_RewardList.
        int rewardNum = 0;

        #region Item送出
        for (int i = 0; i < iGetObjClass.itemList.Count; i++)
        {
            // Null entries are skipped and do not use up a slot.
            if (iGetObjClass.itemList[i] == null)
                continue;

            int tampI = i;
            // The slot index is copied into a local on each pass, so a callback that runs later
            // still targets the slot reserved for its own entry.
            int _RewardNum = rewardNum;
            Singleton<GlobalIconModule>.Ins.GetItemIcon(iGetObjClass.itemList[tampI], (Item iItem, ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(iItem.amount);
                Utility.AddChild(iItemIcon.gameObject, m_RewardList[_RewardNum]);
            });
            rewardNum += 1;
        }
        #endregion
        #region Equip送出
        for (int i = 0; i < iGetObjClass.equipList.Count; i++)
        {
            if (iGetObjClass.equipList[i] == null)
                continue;
            
            int tampI = i;
            int _RewardNum = rewardNum;

            Singleton<GlobalIconModule>.Ins.GetEquipIcon(iGetObjClass.equipList[tampI], (Equip iEquip, EquipIcon iEquipIcon) =>
            {
                Utility.AddChild(iEquipIcon.gameObject, m_RewardList[_RewardNum]);
            });
            rewardNum += 1;
        }
        #endregion
        #region Gem送出
        // Gems only advance the slot counter and place no icon, so their slots stay empty.
        for (int i = 0; i < iGetObjClass.gemList.Count; i++)
        {
            rewardNum += 1;
        }
        #endregion

        for (int i = 0; i < iGetObjClass.roleList.Count; i++)
        {
            if (iGetObjClass.roleList[i] == null)
                continue;

            int tampI = i;
            int _RewardNum = rewardNum;

            // The role entry is converted to a RoleMain before an icon is requested for it.
            RoleMain tampRoleMain = RPSUtility.Convert.ToLvConstruct(iGetObjClass.roleList[tampI]);

            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(tampRoleMain, (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
            {
                iRoleMainIcon.SetIconType_Role(false);
                Utility.AddChild(iRoleMainIcon.gameObject, m_RewardList[_RewardNum]);
            }, false,true);
            rewardNum += 1;
        }

        // Costumes come last and, like gems, only advance the counter.
        for (int i = 0; i < iGetObjClass.costumeList.Count; i++)
        {
            rewardNum += 1;
        }
    }

	public void Init(int iSweepNember,GetObjClass iSweepRewardClass)
    {
        m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Txt_Nember].SetActive(true);
        // The sweep number fills the placeholder in the localized sweep_count_title text.
        m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Txt_Nember].GetComponent<UnityEngine.UI.Text>().text
            = string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_count_title), iSweepNember.ToString());

        SetGetObjClass(iSweepRewardClass);
    }

    public void Init(GetObjClass iSweepRewardClass)
    {
        m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Txt_Nember].SetActive(true);
        m_gameObjectList[(int)eStage_SweepRewardBase_ObjGroup.Txt_Nember].GetComponent<UnityEngine.UI.Text>().text
            = GetGameText(eGameText.UIPhrase.Stage.extra_reward);
        SetGetObjClass(iSweepRewardClass);
    }
}
