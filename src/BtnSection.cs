/*
 * Draws one stage-section button (name, stars, reward chest and an optional reward icon) and
 * handles taps on its chest. Awake collects the child objects in a fixed order, then one of the
 * two Init overloads fills them from either normal or special section data and wires the chest
 * buttons. A chest tap reaches OnBtnClick, which picks the special or the normal data by the
 * current stage difficulty, so the overload used in Init must match that difficulty. Claiming a
 * reward asks the stage module to sync with the server, and the reply redraws the chest.
 */
using UnityEngine;
using UnityEngine.UI;
using RPSUtility;
using com.teldatia.game.protobuf;
using System;
using UnityEngine.EventSystems;
using UnityEngine.AI;
using JsonFx.Json;

public class BtnSection : SubUIBase
{
    /// <summary>
    /// Each value is an index into m_gameObjectList, so the order here must match the order of
    /// child names passed to GetGOs in Awake; MAX equals that name count (12).
    /// </summary>
    private enum eStage_BtnSection_ObjGroup
    {
        None = -1,
        Txt_SectionNameA,
        Script_StarBig1A,
        Script_StarBig2A,
        Script_StarBig3A,
        Script_Star1A,
        Script_Star2A,
        Script_Star3A,
        Script_BtnOff,
        Obj_Chest,
        Obj_ChestLock,
        Obj_ChestOpen,
        Obj_Icon,
        MAX,
    }

    #region 基礎設定
    /// <summary>
    /// The star list is padded to this length so that indices 0 to 2 can always be read.
    /// </summary>
    const int FullStarCount = 3;
    /// <summary>
    /// Filled once in Awake; Init, SetMapChest and SetSectionIcon all index into it with the enum
    /// above.
    /// </summary>
    private GameObject[] m_gameObjectList;
    /// <summary>
    /// Only one of these two is set, depending on which Init overload ran; OnBtnClick reads the one
    /// matching the current difficulty.
    /// </summary>
    private StageSectionData m_sectionData;
    private SpecialSectionData m_specialSectionData;
    private StageModule m_stageModule;
    public StageSectionData GetStageSectionData()
    {
        return m_sectionData;
    }

    public SpecialSectionData GetSpecialSectionData()
    {
        return m_specialSectionData;
    }

    void Start()
    {
    }


    private void Awake()
    {
        // Position in this array is the enum value: index 0 is the title text and index 11 is the
        // icon root. Adding or moving a name means moving the enum entry too.
        m_gameObjectList = GetGOs(transform, new string[]
        {
            "Chapter_TitleText",
            "1BigStar",
            "2BigStar",
            "3BigStar",
            "1Star",
            "2Star",
            "3Star",
            "scelet",
            "GoldChest_btn_2",
            "GoldChest_btn_1",
            "GoldChest_btn_3",
            "Icon_root",
        });

        m_stageModule = Singleton<StageModule>.Ins;
    }

    /// <summary>
    /// Needs the child list that Awake builds, so it must run after the object has awoken.
    /// </summary>
    public void Init(StageSectionData iSectionData)
    {
        m_sectionData = iSectionData;

        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Txt_SectionNameA].GetComponent<Text>().text = m_sectionData.sectionName;

        // Pads the caller's own list with zeros, so it changes the passed data. Example: [2]
        // becomes [2,0,0], and only the first small star is shown.
        while (iSectionData.starCount.Count < FullStarCount)
        {
            iSectionData.starCount.Add(0);
        }

        // Each small star is lit only for a positive count in its slot.
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_Star1A].SetActive(iSectionData.starCount[0] > 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_Star2A].SetActive(iSectionData.starCount[1] > 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_Star3A].SetActive(iSectionData.starCount[2] > 0);

        // All three big stars share one condition: they are all shown when sectionState is zero or
        // above and all hidden when it is below zero.
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_StarBig1A].SetActive(iSectionData.sectionState >= 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_StarBig2A].SetActive(iSectionData.sectionState >= 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_StarBig3A].SetActive(iSectionData.sectionState >= 0);
        // The selection marker starts hidden; SetSelect turns it on.
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_BtnOff].SetActive(false);
        // Only an icon flag of exactly 1 places a reward icon; other values leave the icon root
        // empty.
        if (iSectionData.sectionIcon == 1)
        {
            SetSectionIcon(iSectionData.chgToObjID);
        }
        // The stored integer state is cast straight to the reward enum, so its numbers must follow
        // that enum's values.
        SetMapChest((StageModule.eMapRewardType)iSectionData.mapBonusState);
        // The enum value passed here comes back as the second argument of OnBtnClick, which tells
        // it whether the claim chest or the locked chest was tapped.
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_Chest]
            .AddComponent<BtnClickEvent>()
            .SetBtnClick_CallWithCustomObj
            (
                StageModule.eMapRewardType.CanReceive,
                OnBtnClick,
                "-1"
            );
        // The locked chest uses the same handler but passes Lock, so a tap only shows the reward
        // preview.
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_ChestLock]
            .AddComponent<BtnClickEvent>()
            .SetBtnClick_CallWithCustomObj
            (
                StageModule.eMapRewardType.Lock,
                OnBtnClick,
                "-1"
            );
    }

    /// <summary>
    /// Same steps as the other overload, but it fills m_specialSectionData, which OnBtnClick uses
    /// when the difficulty is Daily.
    /// </summary>
    public void Init(SpecialSectionData iSectionData)
    {
        m_specialSectionData = iSectionData;

        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Txt_SectionNameA].GetComponent<Text>().text = iSectionData.sectionName;

        while (iSectionData.starCount.Count < FullStarCount)
        {
            iSectionData.starCount.Add(0);
        }

        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_Star1A].SetActive(iSectionData.starCount[0] > 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_Star2A].SetActive(iSectionData.starCount[1] > 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_Star3A].SetActive(iSectionData.starCount[2] > 0);

        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_StarBig1A].SetActive(iSectionData.sectionState >= 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_StarBig2A].SetActive(iSectionData.sectionState >= 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_StarBig3A].SetActive(iSectionData.sectionState >= 0);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_BtnOff].SetActive(false);
        if (iSectionData.sectionIcon == 1)
        {
            SetSectionIcon(iSectionData.chgToObjID);
        }
        SetMapChest((StageModule.eMapRewardType)iSectionData.mapBonusState);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_Chest]
            .AddComponent<BtnClickEvent>()
            .SetBtnClick_CallWithCustomObj
            (
                StageModule.eMapRewardType.CanReceive,
                OnBtnClick,
                "-1"
            );
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_ChestLock]
            .AddComponent<BtnClickEvent>()
            .SetBtnClick_CallWithCustomObj
            (
                StageModule.eMapRewardType.Lock,
                OnBtnClick,
                "-1"
            );
    }

    /// <summary>
    /// Shows or hides the selection marker object that Init hides.
    /// </summary>
    public void SetSelect(bool iIsSelect)
    {
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Script_BtnOff].SetActive(iIsSelect);
    }

    /// <summary>
    /// At most one chest view is visible. A state that is none of CanReceive, Lock or EndReceive
    /// hides all three.
    /// </summary>
    private void SetMapChest(StageModule.eMapRewardType iState)
    {
        // The claimable chest is toggled through its grandparent, so its surrounding container is
        // shown or hidden with it.
        this.m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_Chest].transform.parent.parent.gameObject.SetActive(iState == StageModule.eMapRewardType.CanReceive);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_ChestLock].gameObject.SetActive(iState == StageModule.eMapRewardType.Lock);
        m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_ChestOpen].SetActive(iState == StageModule.eMapRewardType.EndReceive);
    }

    /// <summary>
    /// Sorts the ID into a kind and asks the global icon module for the matching icon. Each
    /// callback parents the finished icon under the icon root. The checks run in order and the
    /// first match wins.
    /// </summary>
    private void SetSectionIcon(int iChgToObjID)
    {
        // The three callbacks do the same thing and differ only in the icon type they receive.
        Action<Item, ItemIcon> _ItemIconAction = (Item iItem, ItemIcon iItemIcon) =>
        {
            GameObject _ItemIconObj = iItemIcon.gameObject;
            Utility.AddChild(_ItemIconObj, m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_Icon], false);
        };

        Action<Equip, EquipIcon> _EquipAction = (Equip iEquip, EquipIcon iEquipIcon) =>
        {
            GameObject _ItemIconObj = iEquipIcon.gameObject;
            Utility.AddChild(_ItemIconObj, m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_Icon], false);
        };

        Action<Costume, CostumeIcon> _CostumeAction = (Costume iCostume, CostumeIcon iCostumeIcon) =>
        {
            GameObject _ItemIconObj = iCostumeIcon.gameObject;
            Utility.AddChild(_ItemIconObj, m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_Icon], false);
        };

        // Item and costume icons are built with a count of 0, equips with 1.
        if (ExtendFunction.IsItem(iChgToObjID))
        {
            Item _Item = new Item(iChgToObjID, 0);
            Singleton<GlobalIconModule>.Ins.GetItemIcon(_Item, _ItemIconAction);
        }
        else if (ExtendFunction.IsEquip(iChgToObjID))
        {
            Equip _Equip = new Equip(iChgToObjID, 1);
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(_Equip, _EquipAction);
        }
        else if (ExtendFunction.IsGem(iChgToObjID))
        {
 
        }
        else if (ExtendFunction.IsRoleMain(iChgToObjID))
        {
            // The role icon is switched with SetIconType_Role(false) before it is parented.
            RoleMain _RoleMain = new RoleMain(iChgToObjID);
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_RoleMain,
                (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
                {
                    iRoleMainIcon.SetIconType_Role(false);
                    Utility.AddChild(iRoleMainIcon.gameObject, m_gameObjectList[(int)eStage_BtnSection_ObjGroup.Obj_Icon], false);
                }, false, true);
        }
        else if (ExtendFunction.IsCostumes(iChgToObjID))
        {
            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(new Costume(iChgToObjID, 0,eCostumeState.have), _CostumeAction);
        }
        else
        {
            // Any ID that no check recognises leaves the icon root empty and only logs a warning.
            Debug.LogWarning("It cant handle for setting id : " + iChgToObjID);
        }
    }

    /// <summary>
    /// The button status is not used; only the chest kind passed at wiring time decides the branch.
    /// </summary>
    private void OnBtnClick(bool iBtnStatus, StageModule.eMapRewardType iEnumOnBtnClick)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        // Cleared before any dialog opens; the reward flow below sets isWaittingGetReward on the
        // same view.
        SectionReady_UIView.isNeedUpDate = false;
        Action _OpenChestCall = () =>
        {
            // Runs only when the player confirms the dialog, so cancelling sends no request.
            SectionReady_UIView.isWaittingGetReward = true;

            // After the server reply the chest is redrawn from the mapBonusState of the data that
            // matches the difficulty, and the loading overlay shown below is closed.
            System.Action<ReceiveMapBonusRes> _OpenChectCall = (ReceiveMapBonusRes iRes) =>
            {
                SetMapChest((StageModule.eMapRewardType)(m_stageModule.nowStageDifficulty == eStageDifficulty.Daily ? m_specialSectionData.mapBonusState : m_sectionData.mapBonusState));
                Singleton<LoadingViewModule>.Ins.Loading(false);
            };
            // The loading overlay opened here is closed only inside the server-reply callback
            // above.
            Singleton<LoadingViewModule>.Ins.Loading(true);

            // The section ID sent to the server comes from the same data set that the chest state
            // was read from.
            if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily)
            {
                Singleton<StageModule>.Ins.SyncReceiveMapBonus(m_specialSectionData.sectionID, true, _OpenChectCall);
            }
            else
            {
                Singleton<StageModule>.Ins.SyncReceiveMapBonus(m_sectionData.sectionID, true, _OpenChectCall);
            }
        };

        // Daily reads the chest from m_specialSectionData, the other difficulties from
        // m_sectionData.
        GetObjClass _Data;
        int _BonusState;

        if (m_stageModule.nowStageDifficulty == eStageDifficulty.Daily)
        {
            // The reward list is converted into the form the dialog uses to draw its icon row.
            _Data = RPSUtility.Convert.ToGetObjClass(m_specialSectionData.mapBonus);
            _BonusState = m_specialSectionData.mapBonusState;
        }
        else
        {
            _Data = RPSUtility.Convert.ToGetObjClass(m_sectionData.mapBonus);
            _BonusState = m_sectionData.mapBonusState;
        }

        switch (iEnumOnBtnClick)
        {
            case StageModule.eMapRewardType.CanReceive:
                // The tap is ignored unless the stored state still says the reward can be claimed.
                if (_BonusState != (int)StageModule.eMapRewardType.CanReceive)
                {
                    return;
                }
                // A confirm-or-cancel dialog that shows the rewards, with _OpenChestCall as the
                // confirm action.
                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialogWithIconList
                    (
                        base.GetGameText(eGameText.DialogSentence.title_box),
                        base.GetGameText(eGameText.DialogSentence.message_box_open),
                        _Data,
                        _OpenChestCall
                     );

                break;
            // For a locked chest the same dialog shows the rewards with no confirm action, so
            // nothing is requested.
            case StageModule.eMapRewardType.Lock:
                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialogWithIconList
                    (
                        base.GetGameText(eGameText.DialogSentence.message_box_item),
                        base.GetGameText(eGameText.DialogSentence.message_no_pass_no_receive), _Data
                     );
                break;

            default:
                break;
        }
    }



    #endregion




}
