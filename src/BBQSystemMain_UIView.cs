/*
 * Drives the barbecue activity panel. During an open eating window it lists the player's friends
 * in a recycling scroll list, lets up to four of them be picked into slots beside the player, and
 * sends the chosen ids with a menu id to the server. Whether the window is open comes from the
 * shared BBQStatic slot id and the deadline rows loaded for group 2: a positive id whose end time
 * has not passed opens the panel, and otherwise the UI is cleared and the next window's times are
 * shown. Selection state lives in EatFriendID, FriendIconGobj and EatFriendList. SetEatFriendCount
 * keeps these, the food picture and the one-key buttons in step, and hides the loading overlay
 * once the icon count reaches a target. InitPrefabView must run first, because the other methods
 * rely on the objects it looks up.
 */
using com.teldatia.game.protobuf;
using RPSUtility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UISpace;
using UnityEngine;
using UnityEngine.UI;
using Logic = RPSUtility.Logic;
using Convert = RPSUtility.Convert;
using FriendClass = com.teldatia.game.protobuf.FriendClass;

/// <summary>
/// Implements IActivitySubUI, so the activity screen can build the panel through CreatUI and
/// recheck the window through ReSetUI.
/// </summary>
public class BBQSystemMain_UIView : SubUIBase, IActivitySubUI
{
    #region ENUM
    /// <summary>
    /// Slot indices into EatFriendGobj, EatFriendID and FriendIconGobj. myself (0) is the player's
    /// own slot and never receives a friend id; friend_1 to friend_4 are the four slots that can be
    /// filled.
    /// </summary>
    private enum eInvitationFriendType
    {
        None = -1,
        myself = 0,
        friend_1,
        friend_2,
        friend_3,
        friend_4,
        MAX
    }

    /// <summary>
    /// Indices into OneBtnInviteGobj, matching the name order passed to GetGOs in InitPrefabView.
    /// The setters show one object of each on/off pair and hide the other.
    /// </summary>
    private enum eOneBtnInviteType
    {
        None = -1,
        Btn_cancel_on,
        Btn_cancel_off,
        Btn_invitation_on,
        Btn_invitation_off,
        MAX
    }

    /// <summary>
    /// Indices into StartEatBtnGOInfo, in the same order as the names looked up in InitPrefabView.
    /// </summary>
    private enum eStartEatBtnGOType
    {
        None = -1,
        Btn_Eat,
        Eat_NumBg,
        Eat_NumText,
        Cost_root,
        Eat_Text,
        Free_Eat_Text,
        MAX
    }

    private enum eGetEnergyGOType
    {
        None = -1,
        Get,
        Get_Text,
        MAX
    }

    /// <summary>
    /// Indices into FoodGO. food_N is the dish shown for N diners (the player plus N-1 friends), so
    /// the value doubles as the picture for a head count.
    /// </summary>
    private enum eFoodType
    {
        None = -1,
        empty,
        food_1,
        food_2,
        food_3,
        food_4,
        food_5,
        MAX
    }

    private enum eRoleIconInfo
    {
        None = -1,
        icon_Qualitybox,
        Qualitybox_01_Gold,
        icon_Photo,
        TitleLv_Text,
        Lv_Text,
        Select_Tick,
        StarAll,
        MAX
    }

    /// <summary>
    /// Passed as the custom int of the one-key buttons, so OnOneKeyInvitationBtnLogic can tell
    /// select-all from clear-all.
    /// </summary>
    private enum eOneKeyInvitationType
    {
        None = -1,
        OneKeyCancel,
        OneKeyInvitation,
        MAX
    }

    /// <summary>
    /// Used for arithmetic on UIPreferecneModule.BBQStatic. IsEatTime (1) is the first slot id, and
    /// MAX + 1 (3) is the last one before it wraps back to 1.
    /// </summary>
    private enum eBBQStaticType
    {
        None = -1,
        NotEatTime,
        IsEatTime,
        MAX
    }

    /// <summary>
    /// Indices into FoodAnimator, the Dust and Star effects that SetFoodAnimatorStatic toggles
    /// together.
    /// </summary>
    private enum eFoodAnimatorType
    {
        None = -1,
        Dust,
        Star,
        MAX
    }

    /// <summary>
    /// Indices into the child objects that SetFriendInfo looks up in each friend row.
    /// </summary>
    private enum eFriendInfoType
    {
        None = -1,
        bg,
        Select,
        icon_root,
        name_Text,
        Vip_Text,
        Lv_Text,
        LastSeen_Text,
        MAX
    }
    #endregion ENUM

    #region Property
    /// <summary>
    /// Slot count including the player. Index 0 is the player and indices 1 to 4 hold invited
    /// friends, so at most four friends can be picked.
    /// </summary>
    private const int MAXEatFriend = 5;
    /// <summary>
    /// Group key used to load this activity's deadline rows from settings.
    /// </summary>
    private const int BBQGroupNumer = 2;
    /// <summary>
    /// Player id per slot, with 0 meaning empty. Only indices 1 and up are ever assigned, so index
    /// 0 stays 0 and SendBBQFriendsPacket never includes it.
    /// </summary>
    private int[] EatFriendID = new int[MAXEatFriend];
    private GameObject[] EatFriendGobj;
    /// <summary>
    /// Friend icon object per slot. It is set when the icon finishes loading and destroyed on
    /// removal; SetEatFriendCount counts the non-null entries from index 1 to tell when loading or
    /// removal is done.
    /// </summary>
    private GameObject[] FriendIconGobj = new GameObject[MAXEatFriend];
    private GameObject[] OneBtnInviteGobj;
    private GameObject[] StartEatBtnGOInfo;
    private GameObject[] GetEnergyGO;
    private GameObject SubTitleText, TimeText;
    private GameObject[] FoodGO, FoodAnimator;
    private Animator m_Animator;
    private AnimatorController m_AnimatorController;
    private GameObject NotEatFoodTime;
    /// <summary>
    /// Animation names handed to AnimatorController; index 1 is played when the dish is reset to
    /// empty.
    /// </summary>
    private string[] AnimatorName = { "food_empty_off", "food_empty_on" };
    /// <summary>
    /// Object names of the five slots, in eInvitationFriendType order.
    /// </summary>
    private string[] InvitationText = { "myself", "friend_1", "friend_2", "friend_3", "friend_4" };
    /// <summary>
    /// One entry per friend whose row icon has loaded. It holds the scroll index and icon object
    /// name needed to find that row again, plus the friend's selection state.
    /// </summary>
    private List<EatFriendData> EatFriendList = new List<EatFriendData>();
    private LoopVerticalScrollRect m_loop_ListElmt;
    private GameObject m_FriendScrollRect;
    /// <summary>
    /// Friends returned by the server, sorted; a row's index in the scroll list equals its index in
    /// this list.
    /// </summary>
    private List<FriendClass> FriendClassList = new List<FriendClass>();
    private List<GameObject> FriendGobjList = new List<GameObject>();
    private List<ActivityDeadlineData> m_ActivityDeadlineDataList = new List<ActivityDeadlineData>();
    /// <summary>
    /// eFoodType value shown when the window opens with no friends picked: food_1, for a lone
    /// diner.
    /// </summary>
    private int Defaultanimation = 1;
    #endregion


    #region SetEatFriendCount
    /// <summary>
    /// Adds (ibool true) or removes (ibool false) one friend and refreshes the dependent UI.
    /// iAddOrCancelNumber is the number of filled friend slots at which the loading overlay is
    /// hidden, so several calls started together can share one target and the overlay stays up
    /// until the last of them finishes. Assumes the friend already has an EatFriendList entry.
    /// </summary>
    private IEnumerator SetEatFriendCount(int iPlayerID, int iAddOrCancelNumber, bool ibool)
    {
        EatFriendData _eatFriendData = EatFriendList.Where(x => x.playerID == iPlayerID).FirstOrDefault();
        // Selection is recorded on the data entry, so a recycled row can restore its tick in
        // SetFriendInfo even when this row is off screen.
        _eatFriendData.iSelectState = ibool;
        ScrollObjectOnScreen chatScreenObj = m_loop_ListElmt.GetDataIndexObject(_eatFriendData.iScrollIdx);
        // The tick is only updated on a visible row; rows that are scrolled out pick up the stored
        // state when they are rebuilt.
        if (chatScreenObj.IsExistOnScreen())
        {
            GameObject m_ParentIconInfo = chatScreenObj.objectTransform.Find(string.Concat("icon_root/", _eatFriendData.iIconObjName)).gameObject;
            if (m_ParentIconInfo != null) { m_ParentIconInfo.GetComponent<PlayerIcon>().SetCheckStatus(ibool); }
        }
        if (ibool)
        {
            // Takes the first empty friend slot. The loop breaks after filling one, so i still
            // names that slot when the icon callback runs later.
            for (int i = 1; i < EatFriendID.Length; i++)
            {
                if (EatFriendID[i] == 0)
                {
                    // The slot is claimed before the icon loads, so GetInvitationFriendCount and
                    // OnCheckInvitationCountFull already include this friend when the method
                    // continues.
                    EatFriendID[i] = iPlayerID;
                    GameObject m_TarObj = GetGO(EatFriendGobj[i].transform, "root");
                    StartCoroutine(ChangePlayerIcon(iPlayerID, m_TarObj, new Action<GameObject>((iNewIconGO) =>
                    {
                        // Runs when the icon arrives; i is the slot claimed above.
                        FriendIconGobj[i] = iNewIconGO;
                        int m_Number = 0;
                        for (int j = 1; j < FriendIconGobj.Length; j++)
                        {
                            if (FriendIconGobj[j] != null) { m_Number++; }
                        }

                        // Hides the overlay once the loaded icons reach the target; for example, a
                        // target of 3 keeps the overlay up until the third icon arrives.
                        if (iAddOrCancelNumber == m_Number)
                        {
                            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                        }


                    })));
                    break;
                }

            }

        }
        else
        {
            // Clears each slot holding this id and destroys its icon object.
            for (int i = 1; i < EatFriendID.Length; i++)
            {
                if (EatFriendID[i] == iPlayerID)
                {
                    EatFriendID[i] = 0;
                    Destroy(FriendIconGobj[i]);
                }
            }

            // Destroyed icons only read as null once Unity finishes destroying them, so this loop
            // polls every 0.1 seconds until the number of remaining icons equals the target.
            // Starting at 4 and subtracting one for each null slot gives the count of live icons;
            // for example, one remaining icon gives 4 - 3 = 1.
            bool m_CancelComplete = false;
            while (m_CancelComplete == false)
            {
                int m_Number = 4;
                for (int j = 1; j < FriendIconGobj.Length; j++)
                {
                    if (FriendIconGobj[j] == null)
                    {
                        m_Number--;
                    }
                }

                if (iAddOrCancelNumber == m_Number)
                {
                    Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                    m_CancelComplete = true;
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        // Refreshes the cost text and shows the dish for the player plus the picked friends; two
        // friends give food_3.
        SetStartEatBtn();
        SetEatPic(true, (GetInvitationFriendCount() + 1));

        // Select-all is switched off when every slot is filled or every listed friend is already
        // picked. Clear-all is off only when no one is picked.
        if (OnCheckInvitationCountFull() == true || FriendClassList.Count == GetInvitationFriendCount())
        {
            SetOneKeyInvitationBtnStatic(false);
            SetOneKeyClearBtnStatic(true);
        }
        else if (GetInvitationFriendCount() == 0)
        {
            SetOneKeyInvitationBtnStatic(true);
            SetOneKeyClearBtnStatic(false);
        }
        else
        {
            SetOneKeyInvitationBtnStatic(true);
            SetOneKeyClearBtnStatic(true);
        }

        yield return new WaitForEndOfFrame();
    }
    #endregion SetEatFriendCount


    #region BtnEvent
    /// <summary>
    /// Click handler of friend slots 1 to 4, where iBtnIndex is the slot. Clicking a filled slot
    /// removes that friend with a target one below the current count; clicking an empty slot just
    /// lowers the overlay.
    /// </summary>
    private void OnClearInvitationLogic(bool ibool, int iBtnIndex)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
        if (EatFriendID[iBtnIndex] != 0)
        {
            int m_Number = GetInvitationFriendCount() - 1;
            StartCoroutine(SetEatFriendCount(EatFriendID[iBtnIndex], m_Number, false));
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        }
    }

    /// <summary>
    /// Click handler of a friend row; it toggles that friend according to the row icon's tick.
    /// Nothing changes unless the row is on screen, and a new pick is refused when all four slots
    /// are full. Every path that starts no coroutine lowers the overlay itself.
    /// </summary>
    private void OnInvitationBtnLogic(bool ibool, int iPlayerID)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
        EatFriendData _eatFriendData = EatFriendList.Where(x => x.playerID == iPlayerID).FirstOrDefault();
        ScrollObjectOnScreen chatScreenObj = m_loop_ListElmt.GetDataIndexObject(_eatFriendData.iScrollIdx);
        if (chatScreenObj.IsExistOnScreen())
        {
            GameObject m_ParentIconInfo = chatScreenObj.objectTransform.Find(string.Concat("icon_root/", _eatFriendData.iIconObjName)).gameObject;
            int allSelectNumber = GetInvitationFriendCount();
            if (m_ParentIconInfo != null)
            {
                if (m_ParentIconInfo.GetComponent<PlayerIcon>().IsCheckStatus())
                {
                    // When removing, the target is one below the current count and never goes
                    // below 0.
                    StartCoroutine(SetEatFriendCount(iPlayerID, allSelectNumber == 0 ? 0 : (allSelectNumber - 1), false));
                }
                else
                {
                    if (OnCheckInvitationCountFull() == false)
                    {
                        StartCoroutine(SetEatFriendCount(iPlayerID, allSelectNumber + 1, true));
                    }
                    else
                    {
                        Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                    }
                }
            }
            else
            {
                Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            }
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        }
    }

    /// <summary>
    /// True only when all four friend slots (indices 1 to 4) hold an id.
    /// </summary>
    private bool OnCheckInvitationCountFull()
    {
        bool m_Complete = true;
        for (int i = 1; i < EatFriendID.Length; i++)
        {
            if (EatFriendID[i] == 0) { m_Complete = false; }
        }
        return m_Complete;
    }

    /// <summary>
    /// Number of filled friend slots, from 0 to 4; the player's slot is not counted.
    /// </summary>
    private int GetInvitationFriendCount()
    {
        int m_Number = 0;
        for (int i = 1; i < EatFriendID.Length; i++)
        {
            if (EatFriendID[i] != 0) { m_Number++; }
        }
        return m_Number;
    }

    /// <summary>
    /// Select-all fills empty slots with unselected friends in EatFriendList order, and clear-all
    /// removes every picked friend. Both branches set the one-key buttons at the end, whatever the
    /// outcome.
    /// </summary>
    private void OnOneKeyInvitationBtnLogic(bool ibool, int iInt)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        if (iInt == (int)eOneKeyInvitationType.OneKeyInvitation)
        {
            if (OnCheckInvitationCountFull() == false)
            {
                Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
                int m_AllSelectNumber = GetInvitationFriendCount();
                int m_waitTime = 0;
                // The first pass only counts how many friends will be added: one per empty slot
                // while unselected friends remain. For example, one filled slot and two unselected
                // friends give m_waitTime 2, not 3.
                for (int i = 1; i < EatFriendID.Length; i++)
                {
                    // GetInvitationFriendCount does not change during this pass, because nothing
                    // is assigned yet. Only the number of unselected friends limits the
                    // count.
                    if (EatFriendID[i] == 0 && GetInvitationFriendCount() != FriendClassList.Count)
                    {
                        foreach (var m_InvitationFriend in EatFriendList)
                        {
                            if (m_InvitationFriend.iSelectState == false)
                            {
                                if (EatFriendList.Where(x => x.iSelectState == false).Count() > m_waitTime)
                                {
                                    m_waitTime++;
                                    break;
                                }
                            }
                        }
                    }
                }

                // The second pass does the filling. SetEatFriendCount marks the friend selected
                // and claims a slot before its first yield, so each iteration finds the next
                // unselected friend and the next empty slot, and the guard stops once every listed
                // friend is picked. All calls share the target m_waitTime + m_AllSelectNumber,
                // e.g. 2 + 1 = 3.
                if (m_waitTime != 0)
                {
                    for (int i = 1; i < EatFriendID.Length; i++)
                    {
                        if (EatFriendID[i] == 0 && GetInvitationFriendCount() != FriendClassList.Count)
                        {
                            foreach (var m_InvitationFriend in EatFriendList)
                            {
                                if (m_InvitationFriend.iSelectState == false)
                                {
                                    StartCoroutine(SetEatFriendCount(m_InvitationFriend.playerID, (m_waitTime + m_AllSelectNumber), true));
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                }
            }

            SetOneKeyInvitationBtnStatic(false);
            SetOneKeyClearBtnStatic(true);
        }
        else
        {
            // The overlay is raised only when there is something to remove; the removal coroutines
            // lower it once no icons remain.
            if (GetInvitationFriendCount() != 0)
            {
                Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
            }

            // Each call passes target 0, so the overlay stays up until every removed icon is gone.
            for (int i = 1; i < EatFriendID.Length; i++)
            {
                if (EatFriendID[i] != 0)
                {
                    StartCoroutine(SetEatFriendCount(EatFriendID[i], 0, false));
                }
            }

            SetOneKeyInvitationBtnStatic(true);
            SetOneKeyClearBtnStatic(false);
        }
    }
    #endregion BtnEvent

    /// <summary>
    /// Returns the panel to its closed state. It destroys the slot objects and, when rows were
    /// built, the friend rows, EatFriendList and the scroll cells. It also hides the eat button,
    /// energy and time texts, and shows the empty dish and the next-time text. EatFriendID and
    /// FriendClassList are left as they are.
    /// </summary>
    private void ClearUIInfo()
    {
        for (int i = 0; i < EatFriendGobj.Length; i++)
        {
            if (EatFriendGobj[i] != null)
            {
                Destroy(EatFriendGobj[i]);
            }
        }

        foreach (var iGO in OneBtnInviteGobj)
        {
            iGO.SetActive(false);
        }

        if (FriendGobjList.Count != 0)
        {
            foreach (var m_FriendGobj in FriendGobjList)
            {
                Destroy(m_FriendGobj);
            }
            EatFriendList.Clear();
            FriendGobjList.Clear();
            m_loop_ListElmt.ClearCells();
        }

        StartEatBtnGOInfo[(int)eStartEatBtnGOType.Btn_Eat].SetActive(false);
        GetEnergyGO[(int)eGetEnergyGOType.Get].SetActive(false);
        SubTitleText.SetActive(false);
        TimeText.SetActive(false);
        SetEatPic(false, (int)eFoodType.empty);
        SetFoodAnimatorStatic(false);
        NotEatFoodTime.SetActive(true);
    }


    #region PackageEvent
    /// <summary>
    /// Settings row keyed by its number column. Most callers pass the diner count, which is the
    /// picked friends plus 1, or 1 when eating alone.
    /// </summary>
    private ExtraEnergyData GetExtraEnergyData(int iFriendNumber)
    {
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ExtraEnergyData>(ExcelEnum.ExtraEnergyData.number, iFriendNumber);
    }

    /// <summary>
    /// Looks up and wires every widget, then loads the deadline rows and decides the opening state.
    /// The rows must be loaded before OnCheckEatPackageTimeStatic runs, because it reads them. Slot
    /// 0 gets no click handler, so the player's own slot cannot be cleared.
    /// </summary>
    protected void InitPrefabView()
    {
        EatFriendGobj = GetGOs(InvitationText);
        for (int i = 0; i < EatFriendID.Length; i++)
        {
            EatFriendID[i] = 0;
        }

        for (int i = 1; i < EatFriendGobj.Length; i++)
        {
            EatFriendGobj[i].AddComponent<BtnClickEvent>().
                SetBtnClick_CallWithCustomObj(i, OnClearInvitationLogic, "-1");
        }

        // Only the on variants get handlers; the off variants are the disabled look shown by the
        // setters.
        OneBtnInviteGobj = GetGOs(new string[]{ "Btn_cancel_on", "Btn_cancel_off",
                                                "Btn_invitation_on", "Btn_invitation_off" });
        OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_invitation_on].AddComponent<BtnClickEvent>().
            SetBtnClick_CallWithCustomObj((int)eOneKeyInvitationType.OneKeyInvitation, OnOneKeyInvitationBtnLogic, "-1");
        OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_cancel_on].AddComponent<BtnClickEvent>().
            SetBtnClick_CallWithCustomObj((int)eOneKeyInvitationType.OneKeyCancel, OnOneKeyInvitationBtnLogic, "-1");
        ExtendFunction.SetText(GetGO(OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_cancel_on].transform, "Text"), GetGameText(eGameText.UIPhrase.BBQ.AllCancel));
        ExtendFunction.SetText(GetGO(OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_cancel_off].transform, "Text"), GetGameText(eGameText.UIPhrase.BBQ.AllCancel));
        ExtendFunction.SetText(GetGO(OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_invitation_on].transform, "Text"), GetGameText(eGameText.UIPhrase.BBQ.AllInvite));
        ExtendFunction.SetText(GetGO(OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_invitation_off].transform, "Text"), GetGameText(eGameText.UIPhrase.BBQ.AllInvite));
        foreach (var iGO in OneBtnInviteGobj)
        {
            iGO.SetActive(false);
        }

        StartEatBtnGOInfo = GetGOs(new string[]{"Btn_Eat", "Eat_NumBg" , "Eat_NumText", "Cost_root",
                                                "Eat_Text", "Free_Eat_Text"});
        ExtendFunction.SetText(StartEatBtnGOInfo[(int)eStartEatBtnGOType.Eat_Text], GetGameText(eGameText.UIPhrase.BBQ.Eat));
        ExtendFunction.SetText(StartEatBtnGOInfo[(int)eStartEatBtnGOType.Free_Eat_Text], GetGameText(eGameText.UIPhrase.BBQ.FreeEat));
        // Eat button handler. It prices the meal from the row for the current diner count, opens
        // the diamond shop when the balance is too low, and otherwise confirms the energy gain
        // before sending the packet.
        StartEatBtnGOInfo[(int)eStartEatBtnGOType.Btn_Eat].AddComponent<BtnClickEvent>().
            SetBtnClick_CallWithCustomObj((int)eInvitationFriendType.myself,
                (iInt, iBool) =>
                {
                    Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty); 
                    // Energy to be gained: when alone, row 1's own reward; with n friends, row
                    // n+1's own reward plus its friend reward times n. For two friends, that is
                    // row 3's self reward plus 2 × row 3's friend reward.
                    int Cater = GetInvitationFriendCount() == 0 ? GetExtraEnergyData(1).selfReward.maxAmount :
                    GetExtraEnergyData(GetInvitationFriendCount() + 1).selfReward.maxAmount +
                    (GetExtraEnergyData(GetInvitationFriendCount() + 1).friendReward.maxAmount * GetInvitationFriendCount());
                    // Both branches yield the friend count plus one, i.e. the diner count.
                    ExtraEnergyData m_ExtraEnergyData = GetExtraEnergyData(
                        GetInvitationFriendCount() == 0 ? 1 : (GetInvitationFriendCount() + 1));
                    if (m_ExtraEnergyData.itemAmount > Singleton<PlayerModule>.Ins.diamond.amount)
                    {
                        Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
                    }
                    else
                    {
                        Singleton<VipModule>.Ins.CheckAndSetEnergyOverMessage(Cater, 
                            eEnergyMessageType.Use,
                            () => SendBBQFriendsPacket(m_ExtraEnergyData.menuID));
                    }
                }, "-1");

        // The cost icon is built once here, while the count is still 0 after the reset above, so
        // row 1's item is shown.
        StartCoroutine(ChangeIcon(GetExtraEnergyData(GetInvitationFriendCount() == 0 ? 1 :
            (GetInvitationFriendCount() + 1)), StartEatBtnGOInfo[(int)eStartEatBtnGOType.Cost_root]));
        StartEatBtnGOInfo[(int)eStartEatBtnGOType.Btn_Eat].SetActive(false);

        GetEnergyGO = GetGOs(new string[] { "Get", "Get_Text" });
        GetEnergyGO[(int)eGetEnergyGOType.Get].SetActive(false);

        this.SubTitleText = GetGO("SubTitleText");
        this.SubTitleText.SetActive(false);

        TimeText = GetGO("Time_Text");
        TimeText.SetActive(false);

        // The heading uses the eat title when the preference module reports eating time, and the
        // next-time phrase otherwise.
        ExtendFunction.SetText(GetGO("Sub_Text"), Singleton<UIPreferecneModule>.Ins.IsEatBBQ ?
            eGameText.UIPhrase.BBQ.EatTitle : eGameText.UIPhrase.BBQ.NextTime);

        FoodGO = GetGOs(new string[]{"empty" , "food_1" , "food_2" ,
                                     "food_3" , "food_4" , "food_5"});
        FoodAnimator = GetGOs(new string[] { "Dust", "Star" });
        // The animator sits on the empty dish object, FoodGO[0].
        m_Animator = FoodGO[0].GetComponent<Animator>();
        m_AnimatorController = new AnimatorController(m_Animator, AnimatorName);
        SetEatPic(false, (int)eFoodType.empty);
        SetFoodAnimatorStatic(false);

        NotEatFoodTime = GetGO("Next_Time_Text");
        NotEatFoodTime.SetActive(false);

        // Deadline rows of this activity, later matched by eventDeadlineID against BBQStatic.
        m_ActivityDeadlineDataList = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<ActivityDeadlineData>>(
            ExcelEnum.ActivityDeadlineData.groupID, BBQGroupNumer);

        OnCheckEatPackageTimeStatic();
    }

    private void SetEatFoodNextTimeText(string iInfoText)
    {
        ExtendFunction.SetText(NotEatFoodTime, eGameText.UIPhrase.TextColor.White, iInfoText);
    }

    /// <summary>
    /// Loads the prefab of the cost item and parents it under iGOParent. If the parent is gone by
    /// the time the prefab arrives, the new object is destroyed instead.
    /// </summary>
    private IEnumerator ChangeIcon(ExtraEnergyData iEnergyData, GameObject iGOParent, Action<GameObject> iCallback = null)
    {
        Item _itemData = new Item(iEnergyData.useItemID.itemID, iEnergyData.itemAmount);
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(_itemData.ItemDataSetting.uiAssetID, iCreatePrefabGObj =>
        {
            if (iGOParent == null && iCreatePrefabGObj != null)
            {
                DestroyObject(iCreatePrefabGObj);
                return;
            }

            Utility.AddChild(iCreatePrefabGObj, iGOParent, false);
        });

        yield return null;
    }

    /// <summary>
    /// Finds the friend's icon data in FriendClassList and requests a social picture, with the last
    /// match winning. For an id not in the list nothing is requested, so the callback never runs
    /// and FriendIconGobj for that slot stays null.
    /// </summary>
    private IEnumerator ChangePlayerIcon(int iPlayerID, GameObject iGOParent, Action<GameObject> iCallback = null)
    {
        IconClass PlayerIconClass = null;
        foreach (var FriendInfo in FriendClassList)
        {
            if (FriendInfo.playerID == iPlayerID)
            {
                PlayerIconClass = FriendInfo.icon;
            }
        }

        if (PlayerIconClass != null)
        {
            Singleton<GlobalIconModule>.Ins.GetPlayerIcon(PlayerIconClass, PlayerIcon.ePlayerIconType.SOCIAL_PIC, (iNewPlayerData, iNewPlayerIcon) =>
            {
                if (iGOParent != null)
                {
                    Utility.AddChild(iNewPlayerIcon.gameObject, iGOParent, false);
                }
                if (iCallback != null)
                {
                    iCallback(iNewPlayerIcon.gameObject);
                }
            });
        }

        yield return null;
    }


    /// <summary>
    /// Fills one recycled row with the friend's name, level, VIP level and last login. The row is
    /// bound to the friend in the icon callback: the first time a friend is seen an EatFriendData
    /// is recorded, and later times restore the stored tick. The row's click handler is rebound to
    /// this friend's id each time, because the row object is reused for other friends.
    /// </summary>
    private void SetFriendInfo(GameObject iGO, FriendClass iFriendClass, int iScrollIdx)
    {
        GameObject[] m_FriendInfo = GetGOs(iGO.transform, new string[] {"bg", "Select", "icon_root",
            "name_Text", "Vip_Text", "Lv_Text", "LastSeen_Text"});
        m_FriendInfo[(int)eFriendInfoType.Select].SetActive(false);

        ExtendFunction.SetText(m_FriendInfo[(int)eFriendInfoType.name_Text], iFriendClass.name);
        ExtendFunction.SetText(m_FriendInfo[(int)eFriendInfoType.Lv_Text], string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), iFriendClass.player_lv));
        ExtendFunction.SetText(m_FriendInfo[(int)eFriendInfoType.Vip_Text], string.Format(GetGameText(eGameText.UIPhrase.Global.vip_text), iFriendClass.vip_lv));
        // The VIP text is shown only when the project setting enables VIP.
        m_FriendInfo[(int)eFriendInfoType.Vip_Text].SetActive(RPS_ProjectSettings.Get_VipState);
        ExtendFunction.SetText(m_FriendInfo[(int)eFriendInfoType.LastSeen_Text],
            string.Format(GetGameText(eGameText.UIPhrase.BBQ.Last_Login_Time), Singleton<TimeModule>.Ins.GetTimeString_General(iFriendClass.last_login_time)));
        Singleton<GlobalIconModule>.Ins.GetPlayerIcon(iFriendClass.icon, PlayerIcon.ePlayerIconType.SOCIAL_PIC, (iNewFriendData, iNewFriendIcon) =>
        {
            // If the row's icon root is gone when the picture arrives, the picture is discarded.
            if (m_FriendInfo[(int)eFriendInfoType.icon_root] == null && iNewFriendIcon.gameObject != null)
            {
                DestroyObject(iNewFriendIcon.gameObject);
                return;
            }
            Utility.AddChild_OnlyMe(iNewFriendIcon.gameObject, m_FriendInfo[(int)eFriendInfoType.icon_root]);
            if (EatFriendList.Where(x => x.playerID == iFriendClass.playerID).FirstOrDefault() == null)
            {
                EatFriendList.Add(new EatFriendData(iFriendClass.playerID, iScrollIdx, iNewFriendIcon.gameObject.name, false));
            }
            else
            {
                EatFriendData _eatFriendData = EatFriendList.Where(x => x.playerID == iFriendClass.playerID).FirstOrDefault();
                iNewFriendIcon.gameObject.GetComponent<PlayerIcon>().SetCheckStatus(_eatFriendData.iSelectState);
            }

            // Reuses an existing click component, so rebinding a recycled row adds no second
            // component.
            if (m_FriendInfo[(int)eFriendInfoType.bg].GetComponent<BtnClickEvent>() == null)
            {
                m_FriendInfo[(int)eFriendInfoType.bg].AddComponent<BtnClickEvent>();
            }
            m_FriendInfo[(int)eFriendInfoType.bg].GetComponent<BtnClickEvent>().
            SetBtnClick_CallWithCustomObj(iFriendClass.playerID, OnInvitationBtnLogic, "-1");
        });

        iGO.SetActive(true);
    }

    /// <summary>
    /// Attaches a looping scroll rect to the mask and fills it from the given list. EatFriendList
    /// is cleared first because its entries are rebuilt as rows load.
    /// </summary>
    private void SetFriendList(List<FriendClass> iFriendClassList)
    {
        m_FriendScrollRect = GetGO("mask");
        GameObject m_Cotent = GetGO("content"); GameObject m_ListCotent = GetGO("List");
        if (EatFriendList.Count != 0) { EatFriendList.Clear(); }
        m_loop_ListElmt = m_FriendScrollRect.AddComponent<LoopVerticalScrollRect>().InitLoopScrollRect(m_ListCotent, OnListUpdate);
        OnRefillScroll(m_loop_ListElmt, iFriendClassList);
    }

    /// <summary>
    /// Scroll callback for each row shown; indices beyond the friend list are ignored.
    /// </summary>
    private void OnListUpdate(Transform iElmtTrans, int iScrollIdx)
    {
        if (iElmtTrans.gameObject != null && FriendClassList.Count > iScrollIdx)
        {
            if (!iElmtTrans.gameObject.activeSelf) { iElmtTrans.gameObject.SetActive(true); }
            FriendGobjList.Add(iElmtTrans.gameObject);
            SetFriendInfo(iElmtTrans.gameObject, FriendClassList[iScrollIdx], iScrollIdx);
        }
    }

    /// <summary>
    /// Sets the row count and rebuilds rows from index 0. OnListUpdate reads FriendClassList by
    /// index, so the list is replaced first.
    /// </summary>
    private void OnRefillScroll(LoopVerticalScrollRect iLoopListElmt, List<FriendClass> iFriendClassList)
    {
        FriendClassList = iFriendClassList;
        iLoopListElmt.totalCount = iFriendClassList.Count;
        iLoopListElmt.RefillCells(0);
    }

    /// <summary>
    /// Shows the usable select-all button when true and the disabled one when false.
    /// </summary>
    private void SetOneKeyInvitationBtnStatic(bool ibool)
    {
        OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_invitation_on].SetActive(ibool);
        OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_invitation_off].SetActive(!ibool);
    }

    private void SetOneKeyClearBtnStatic(bool ibool)
    {
        OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_cancel_on].SetActive(ibool);
        OneBtnInviteGobj[(int)eOneBtnInviteType.Btn_cancel_off].SetActive(!ibool);
    }

    #endregion PackageEvent

    #region SendProtoBuf

    /// <summary>
    /// Asks the server for the friends available for the meal; the Betty overlay raised here is
    /// lowered in OnGetFriendListRes.
    /// </summary>
    private void SendGetFriendListPacket()
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading_Betty(true);
        BBQGetFriendListPacket iPacket = new BBQGetFriendListPacket();
        Singleton<NetWorkModule>.Ins.SendPacket(iPacket, _res =>
        {
            OnGetFriendListRes(_res);
        });
    }

    /// <summary>
    /// Appends the returned friends, sorts them and builds the list with select-all on and
    /// clear-all off. An empty reply shows the no-friend text and disables both one-key buttons.
    /// </summary>
    private void OnGetFriendListRes(RootPacket _iRootPacket)
    {
        if (_iRootPacket.BBQGetFriendListPacketRes.bbqFriendList.Count != 0)
        {
            FriendClassList.AddRange(_iRootPacket.BBQGetFriendListPacketRes.bbqFriendList);
            FriendClassList.Sort(new SortFriend());
            SetFriendList(FriendClassList);

            SetOneKeyInvitationBtnStatic(true);
            SetOneKeyClearBtnStatic(false);
        }
        else
        {
            SetEatFoodNextTimeText(GetGameText(eGameText.UIPhrase.BBQ.NO_Friend));
            NotEatFoodTime.SetActive(true);

            SetOneKeyInvitationBtnStatic(false);
            SetOneKeyClearBtnStatic(false);
        }
        Singleton<LoadingViewModule>.Ins.AlphaLoading_Betty(false);
    }

    /// <summary>
    /// Sends the picked friend ids, in slot order, with the menu id of the settings row chosen by
    /// the eat button.
    /// </summary>
    private void SendBBQFriendsPacket(int _Id)
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
        List<int> _bbqFriendList = new List<int>();
        foreach (var playerID in EatFriendID)
        {
            if (playerID != 0)
            {
                _bbqFriendList.Add(playerID);
            }
        }

        BBQFriendsPacket iPacket = new BBQFriendsPacket() { menuID = _Id };

        iPacket.bbqFriendList.AddRange(_bbqFriendList);
  
        Singleton<NetWorkModule>.Ins.SendPacket(iPacket, _res =>
        {
            OnBBQFriendsRes(_res);
        });
    }

    /// <summary>
    /// Handles the meal result. Error codes -1 to -6 each show a dialog and recheck the window. The
    /// overlay is lowered for every code, including ones not listed.
    /// </summary>
    private void OnBBQFriendsRes(RootPacket _iRootPacket)
    {

        switch (_iRootPacket.BBQFriendsRes.errorCode)
        {
            case 0:
                // Advances the slot id: 1 becomes 2, 2 becomes 3, and 3 wraps to 1. The advanced
                // id names the next window, whose times are shown; it is then stored negated (e.g.
                // -2), which OnCheckEatFoodTime treats as closed, while negating again recovers
                // the slot.
                Singleton<UIPreferecneModule>.Ins.BBQStatic = (Singleton<UIPreferecneModule>.Ins.BBQStatic == (int)eBBQStaticType.MAX + 1) ?
                    (int)eBBQStaticType.IsEatTime : Singleton<UIPreferecneModule>.Ins.BBQStatic + 1;
                GetNowEatDataInfo(Singleton<UIPreferecneModule>.Ins.BBQStatic);
                Singleton<UIPreferecneModule>.Ins.BBQStatic = Singleton<UIPreferecneModule>.Ins.BBQStatic * -1;
                SetEatPic(false, (int)eFoodType.empty);
                SetFoodAnimatorStatic(false);
                // Clearing happens after the next-time text is set, so the closed panel shows the
                // next window.
                ClearUIInfo();
                Singleton<UIPreferecneModule>.Ins.SetNowIsEatBBQTime();
                Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.Eat,
                    Singleton<UIPreferecneModule>.Ins.IsEatBBQ ? eRedDotState.On : eRedDotState.Off);


                // Each granted reward gets its own congratulation frame; the cost list is then
                // merged and written to the data modules.
                foreach (var item in _iRootPacket.BBQFriendsRes.addList)
                {
                    Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(item);                  
                }

                Logic.SetToDataModule_ReturnDiff(Convert.GetObjClassMany_to_One(_iRootPacket.BBQFriendsRes.costList));
                break;
            case -1:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.UIPhrase.BBQ.Not_Your_Friend));
                CheckEatFoodTime();
                break;
            case -2:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.UIPhrase.BBQ.Not_Invite));
                CheckEatFoodTime();
                break;
            case -3:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.UIPhrase.BBQ.Is_Eated));
                CheckEatFoodTime();
                break;
            case -4:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.UIPhrase.BBQ.Eat_Time_Over));
                CheckEatFoodTime();
                break;
            case -5:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.UIPhrase.BBQ.Invite_The_Same_Friend));
                CheckEatFoodTime();
                break;
            case -6:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.UIPhrase.BBQ.NON_EATTIMENUMBER));
                CheckEatFoodTime();
                break;
        }
        Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
    }
    #endregion SendProtoBuf

    /// <summary>
    /// Called after an error. It closes the panel if the window has ended; if the window is still
    /// open nothing changes, so the player can try again.
    /// </summary>
    private void CheckEatFoodTime()
    {
        if (OnCheckEatFoodTime() == false)
        {
            ClearUIInfo();
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Btn_Eat].SetActive(false);
            // Negating undoes the sign flip made after a successful meal, turning the stored id
            // back into the slot whose times are shown. An id with no matching row leaves the text
            // as it was.
            GetNowEatDataInfo(Singleton<UIPreferecneModule>.Ins.BBQStatic * -1);
            if (Singleton<UIPreferecneModule>.Ins.IsEatBBQ)
            {
                Singleton<UIPreferecneModule>.Ins.SetNowIsEatBBQTime();
                Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.Eat,
                Singleton<UIPreferecneModule>.Ins.IsEatBBQ ? eRedDotState.On : eRedDotState.Off);
            }
        }
    }

    #region Animator
    /// <summary>
    /// With ibool true, shows the empty dish plus the dish at index iCount, with the effects on;
    /// iCount is an index into FoodGO, from 0 to 5. With ibool false, shows only the empty dish,
    /// turns the effects off and plays the empty-dish animation.
    /// </summary>
    private void SetEatPic(bool ibool, int iCount = 0)
    {
        if (ibool == true)
        {
            SetFoodAnimatorStatic(ibool);
            for (int i = 0; i < FoodGO.Length; i++)
            {
                FoodGO[i].SetActive(false);
            }
            FoodGO[(int)eFoodType.empty].SetActive(true);
            FoodGO[iCount].SetActive(ibool);
        }
        else
        {
            for (int i = 0; i < FoodGO.Length; i++)
            {
                FoodGO[i].SetActive(ibool);
            }
            SetFoodAnimatorStatic(false);
            FoodGO[(int)eFoodType.empty].SetActive(true);
            m_AnimatorController.PlayListOf(AnimatorName[1]);
        }
    }

    private void SetFoodAnimatorStatic(bool ibool)
    {
        FoodAnimator[(int)eFoodAnimatorType.Dust].SetActive(ibool);
        FoodAnimator[(int)eFoodAnimatorType.Star].SetActive(ibool);
    }
    #endregion Animator


    #region Progress

    /// <summary>
    /// Updates the eat button for the current pick. When alone it shows the free-eat label and row
    /// 1's own energy; with n friends it shows row n+1's item cost and own energy, so three friends
    /// read row 4.
    /// </summary>
    private void SetStartEatBtn()
    {
        if (GetInvitationFriendCount() == 0)
        {
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Eat_NumBg].SetActive(false);
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Free_Eat_Text].SetActive(true);
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Eat_Text].SetActive(false);
            ExtendFunction.SetText(GetEnergyGO[(int)eGetEnergyGOType.Get_Text], string.Format(GetGameText(eGameText.UIPhrase.BBQ.Get_Energy),
                GetExtraEnergyData(1).selfReward.maxAmount));
        }
        else
        {
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Eat_NumBg].SetActive(true);
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Free_Eat_Text].SetActive(false);
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Eat_Text].SetActive(true);
            int m_iInvitationFriendCount = GetInvitationFriendCount() + 1;
            ExtendFunction.SetText(StartEatBtnGOInfo[(int)eStartEatBtnGOType.Eat_NumText],
               GetExtraEnergyData(m_iInvitationFriendCount).itemAmount.ToString());
            int m_SelfGetEnergy = GetExtraEnergyData(m_iInvitationFriendCount).selfReward.maxAmount;
            ExtendFunction.SetText(GetEnergyGO[(int)eGetEnergyGOType.Get_Text], string.Format(GetGameText(eGameText.UIPhrase.BBQ.Get_Energy),
                m_SelfGetEnergy));
        }
    }

    /// <summary>
    /// Sets the extra-energy subtitle from the friend reward of the row at the friend count, or of
    /// row 2 when no friend is picked.
    /// </summary>
    private void SetFriendAddEnergyText()
    {
        int m_AddValue = 0;
        if (GetInvitationFriendCount() != 0)
        {
            m_AddValue = GetExtraEnergyData(GetInvitationFriendCount()).friendReward.maxAmount;
        }
        else
        {
            m_AddValue = GetExtraEnergyData(2).friendReward.maxAmount;
        }

        ExtendFunction.SetText(this.SubTitleText, string.Format(GetGameText(eGameText.UIPhrase.BBQ.Extra_Get_Energy), m_AddValue));
    }

    /// <summary>
    /// Shows the current window's start and end times. Both strings must contain a colon, and
    /// '12:30' splits into hour '12' and minute '30'. Assumes a deadline row exists for BBQStatic.
    /// </summary>
    private void SetEatTime()
    {
        ActivityDeadlineData _activityDeadlineData = m_ActivityDeadlineDataList.Where(x => x.eventDeadlineID == Singleton<UIPreferecneModule>.Ins.BBQStatic).FirstOrDefault();
        string[] m_StartTime = _activityDeadlineData.startTime.Split(new char[] { ':' });
        string[] m_EndTime = _activityDeadlineData.endTime.Split(new char[] { ':' });
        ExtendFunction.SetText(TimeText, string.Format(GetGameText(eGameText.UIPhrase.BBQ.Eat_Time),
            m_StartTime[0], m_StartTime[1], m_EndTime[0], m_EndTime[1]));
        TimeText.SetActive(true);
    }

    /// <summary>
    /// The window is treated as open when the slot id is positive and the server time is not past
    /// today's end time. A negative or zero id, or one without a deadline row, counts as closed.
    /// </summary>
    private bool OnCheckEatFoodTime()
    {
        bool m_IsEange = true;
        if (Singleton<UIPreferecneModule>.Ins.BBQStatic > 0)
        {
            ActivityDeadlineData _activityDeadlineData = m_ActivityDeadlineDataList.Where(x => x.eventDeadlineID == Singleton<UIPreferecneModule>.Ins.BBQStatic).FirstOrDefault();
            if (_activityDeadlineData == null)
                return false;
            string[] m_EndTime = _activityDeadlineData.endTime.Split(new char[] { ':' });

            // The end is built on the server's current date, so the window is judged against
            // today's end. The start time is not checked here, and a server time exactly equal to
            // the end still counts as open.
            DateTime dateEnd = new DateTime(Singleton<TimeModule>.Ins.ServerTime.Year, Singleton<TimeModule>.Ins.ServerTime.Month,
                Singleton<TimeModule>.Ins.ServerTime.Day, System.Convert.ToInt32(m_EndTime[0]), System.Convert.ToInt32(m_EndTime[1]), 0);
            int m_ValueIsOver = DateTime.Compare(Singleton<TimeModule>.Ins.ServerTime, dateEnd);
            if (m_ValueIsOver > 0)
            {
                m_IsEange = false;
            }
        }
        else
        {
            m_IsEange = false;
        }
        return m_IsEange;
    }

    /// <summary>
    /// Opens or closes the panel for the current window. When open, it shows the reward texts, the
    /// times and the dish for one diner, enables the eat button, loads the player's own icon into
    /// slot 0 and requests the friend list. When closed, it clears the panel, shows the next
    /// window's times and refreshes the eating flag and red dot.
    /// </summary>
    public void OnCheckEatPackageTimeStatic()
    {
        if (OnCheckEatFoodTime() == true)
        {
            SetFriendAddEnergyText();
            SetEatTime();

            SetEatPic(true, Defaultanimation);
            SetFoodAnimatorStatic(true);
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Btn_Eat].SetActive(true);
            GetEnergyGO[(int)eGetEnergyGOType.Get].SetActive(true);
            SubTitleText.SetActive(true);
            SetStartEatBtn();


            GameObject m_UserIcon = GetGO(EatFriendGobj[(int)eInvitationFriendType.myself].transform, "root");
            Singleton<GlobalIconModule>.Ins.GetPlayerIcon(Singleton<PlayerModule>.Ins.iconClass, PlayerIcon.ePlayerIconType.LEADER_ROLE_PIC,
            (iNewIconData, iNewIcon) =>
            {
                if (m_UserIcon != null)
                {
                    Utility.AddChild(iNewIcon.gameObject, m_UserIcon, false);
                }
            });
            SendGetFriendListPacket();
        }
        else
        {
            ClearUIInfo();
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Btn_Eat].SetActive(false);
            GetNowEatDataInfo(Singleton<UIPreferecneModule>.Ins.BBQStatic * -1);
            // The preference is refreshed and the red dot recomputed only when the flag still
            // reports eating time.
            if (Singleton<UIPreferecneModule>.Ins.IsEatBBQ)
            {
                Singleton<UIPreferecneModule>.Ins.SetNowIsEatBBQTime();
                Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.Eat,
                Singleton<UIPreferecneModule>.Ins.IsEatBBQ ? eRedDotState.On : eRedDotState.Off);
            }
        }

    }


    /// <summary>
    /// Shows the next-time text for the deadline row with the given id; with no matching row the
    /// text stays as it was.
    /// </summary>
    private void GetNowEatDataInfo(int iEatInfo)
    {
        ActivityDeadlineData _activityDeadlineData = m_ActivityDeadlineDataList.Where(x => x.eventDeadlineID == iEatInfo).FirstOrDefault();
        if (_activityDeadlineData != null)
        {
            string[] m_StartTime = _activityDeadlineData.startTime.Split(new char[] { ':' });
            string[] m_EndTime = _activityDeadlineData.endTime.Split(new char[] { ':' });

            SetEatFoodNextTimeText(string.Format(GetGameText(eGameText.UIPhrase.BBQ.Next_Eat_Time), m_StartTime[0], m_StartTime[1],m_EndTime[0], m_EndTime[1]));
        }
    }

    #endregion Progress


    #region IActivitySubUI
    public void CreatUI(GameObject iActivityParents)
    {
        InitPrefabView();
    }

    /// <summary>
    /// Rechecks the window when the sub-UI is reset. An open panel is left untouched, and a closed
    /// one is cleared as in OnCheckEatPackageTimeStatic.
    /// </summary>
    public void ReSetUI()
    {
        if (OnCheckEatFoodTime() == false)
        {
            ClearUIInfo();
            StartEatBtnGOInfo[(int)eStartEatBtnGOType.Btn_Eat].SetActive(false);
            GetNowEatDataInfo(Singleton<UIPreferecneModule>.Ins.BBQStatic * -1);
            if (Singleton<UIPreferecneModule>.Ins.IsEatBBQ)
            {
                Singleton<UIPreferecneModule>.Ins.SetNowIsEatBBQTime();
                Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.Eat,
                Singleton<UIPreferecneModule>.Ins.IsEatBBQ ? eRedDotState.On : eRedDotState.Off);
            }
        }
    }

    public void UpdateUI()
    {

    }
    #endregion IActivitySubUI
}
