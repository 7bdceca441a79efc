/*
 * Tracks the client's state for a one-time purchasable growth package: a list of reward tiers
 * loaded from settings data, the server's list of tier IDs already claimed, and whether the
 * package was bought. SyncGrownUpPacket asks the server only while IsNeedUpdate is true. It flags
 * the matching tiers as received, clears the flag and sets the activity red dot from
 * CanReceiveAll. GetReward, GetRewardAll and BuyProduct each send one request. On errorCode 0 they
 * update local flags; on any other code they show a dialog and set IsNeedUpdate, so the next sync
 * reads server state again. A tier becomes claimable once the player's level reaches its count
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RPSUtility;
using UnityEngine;

using com.teldatia.game.protobuf;

using RandomGen = UnityEngine.Random;

/// <summary>
/// Ins and isSingletonExist forward to Singleton&lt;GrownUpModule&gt;. OpenGrownUpBanner also
/// reaches this module through that same accessor rather than through this.
/// </summary>
public class GrownUpModule : DataModuleBase
{
    public static GrownUpModule Ins { get { return Singleton<GrownUpModule>.Ins; } }
    public static bool isSingletonExist() { return Singleton<GrownUpModule>.isSingletonExist(); }
    /// <summary>
    /// Passed unchanged as the last argument of every SendPacket call in this class. As a field
    /// with no initializer it starts false.
    /// </summary>
    private bool isVirtualPacket;

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

  
    /// <summary>
    /// Resets both lists to empty so the next Start or sync reloads settings and server state;
    /// IsNeedUpdate is set so the next sync asks the server again; IsAlreadyBuy is left as it is.
    /// </summary>
    public override void OnPrepareForGameRestart(System.Action iPrepareForDestroyEndCallBack)
    {
        grownUpDataList = new List<GrowthCeremonyData>();
        grownUpStateList = new List<int>();
        IsNeedUpdate = true;

        // Runs synchronously once the lists and flag are reset. It is skipped when null.
        if (iPrepareForDestroyEndCallBack != null)
            iPrepareForDestroyEndCallBack();
    }

    #region 成長禮包

    private string productPrice = string.Empty;
    public List<GrowthCeremonyData> grownUpDataList;//成長禮包資料列表，在Start中建立
    /// <summary>
    /// Gate for SyncGrownUpPacket: true forces a server request, false makes the sync return at
    /// once. It is set true at Start, on restart and after any failed claim or purchase, and set
    /// false only once a sync response has been applied.
    /// </summary>
    public bool IsNeedUpdate { get; set; }
    /// <summary>
    /// Replaced as a whole on each sync. IDs that match no tier stay in this list but flag nothing.
    /// </summary>
    public List<int> grownUpStateList;//伺服器回傳已經領取項目，在SyncGrownUpPacket中建立

    /// <summary>
    /// Creates each list only if it is still null, and loads tiers only when the tier list is
    /// empty, so lists filled before Start runs are kept.
    /// </summary>
    void Start()
    {
        IsNeedUpdate = true;

        if (grownUpStateList == null)
            grownUpStateList = new List<int>();

        // 成長禮包資料列表，在Start中建立
        if (grownUpDataList == null)
            grownUpDataList = new List<GrowthCeremonyData>();

        if (grownUpDataList.Count == 0)
        {
            // Every loaded tier starts unclaimed. The server's claims are applied later by
            // SyncGrownUpPacket.
            grownUpDataList = Singleton<SettingsModule>.Ins.GetSettingsData<GrowthCeremonyData>();

            foreach (GrowthCeremonyData data in grownUpDataList)
                data.IsReceived = false;
        }
    }
    /// <summary>
    /// The callback always receives true, whether the banner was shown or skipped because the
    /// package is already bought. It runs only after the sync and, when the banner opens, only
    /// after the UI creator reports back. If the feature is disabled, the sync returns at once and
    /// IsAlreadyBuy keeps its previous value.
    /// </summary>
    public void OpenGrownUpBanner(Action<bool> callback)
    {
        Singleton<GrownUpModule>.Ins.SyncGrownUpPacket(() =>
        {
            if (IsAlreadyBuy)
            {
                if (callback != null)
                    callback(true);
            }
            else
            {
                // Paired with AlphaLoading(false) in the banner callback below, so the overlay
                // stays up until the banner UI exists.
                Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
                OpenBanner(true, (bool nouse) =>
                {
                    Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                    if (callback != null)
                        callback(true);
                });
                
            }
        });
    }
    /// <summary>
    /// Pushes the banner UI onto the stack with showX forwarded to the creator. The callback fires
    /// with true once the creator hands back the UI.
    /// </summary>
    void OpenBanner(bool showX, Action<bool> callback)
    {
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_GrownUp_Banner>("Global_MainUI_VIPIAP_Banner", (ui) =>
            {
                if (callback != null)
                    callback(true);
            }, showX);
    }
    /// <summary>
    /// 是否已經購買
    /// </summary>
    public bool IsAlreadyBuy { get; set; }
    /// <summary>
    /// 與Server交換封包並取得目前狀態資訊
    /// </summary>
    public void SyncGrownUpPacket(Action callback)
    {
        // When the project setting disables the feature, the callback still runs so callers can
        // continue. No state changes, and IsNeedUpdate keeps its value.
        if (RPS_ProjectSettings.Get_GroupUpState == false)
        {
            Debug.Log("=====成長禮包:暫不開放=====");

            if (callback != null)
                callback();
            return;
        }
        if (this.IsNeedUpdate)
        {
            // Balanced by LoadingCount_Sub inside the response handler. The handler has no early
            // exit, so each response removes the count added here.
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();

            GetGrownUpPacket packet = new GetGrownUpPacket();

            Singleton<NetWorkModule>.Ins.SendPacket(packet, (iResPackt) =>
            {
                #region 設置是否已經購買
                // Only buyState 1 sets IsAlreadyBuy. Any other value, including 0, clears it.
                IsAlreadyBuy = (iResPackt.GetGrownUpRes.buyState == 1) ? true : false;
                #endregion

                #region 設置已經領取物件
                grownUpStateList.Clear();
                grownUpStateList.AddRange(iResPackt.GetGrownUpRes.rewardIds);

                // Reloads tiers when the list is empty, as it is after OnPrepareForGameRestart, so
                // the marking below has tiers to flag.
                if (grownUpDataList.Count == 0)
                {
                    grownUpDataList = Singleton<SettingsModule>.Ins.GetSettingsData<GrowthCeremonyData>();

                    foreach (GrowthCeremonyData data in grownUpDataList)
                        data.IsReceived = false;
                }

                // Marking only ever sets flags to true, so tiers flagged earlier but missing from
                // rewardIds stay flagged unless the list was just reloaded. Example: rewardIds [1,
                // 3] against tiers with growthID 1 to 5 flags tiers 1 and 3 and leaves the others
                // as they were.
                foreach (var receiveId in grownUpStateList)
                {
                    // Unknown IDs give null and are skipped. When IDs repeat, only the first
                    // matching tier is flagged.
                    var re = grownUpDataList.FirstOrDefault(x => x.growthID == receiveId);

                    if (re != null)
                        re.IsReceived = true;
                }
                #endregion

                // Cleared before the red dot update and the callback, so a sync started from
                // inside the callback returns at once. The red dot then uses CanReceiveAll on the
                // freshly applied flags.
                IsNeedUpdate = false;

                // 標上紅點
                Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.GrownUp, CanReceiveAll() ? eRedDotState.On : eRedDotState.Off);

                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();

                if (callback != null)
                    callback();
            }, isVirtualPacket);
        }
        // 如果沒有更新，就直接返回Call back
        else if (callback != null)
            callback();
    }
    /// <summary>
    /// 傳Server交換並取得參數
    /// </summary>
    /// <param name="id">領取的ID</param>
    /// <param name="callback">領取成功或是失敗</param>
    public void GetReward(int id, Action<int> callback)
    {
        // Undone by AlphaLoading(false) at the end of the response handler, which runs on both the
        // success and the failure path.
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);

        ReceiveGrownUpRewardsPacket packet = new ReceiveGrownUpRewardsPacket();
        // Sends a single ID with no local check of level or claim state. The server's errorCode
        // decides the outcome.
        packet.rewardIds.Add(id);

        Singleton<NetWorkModule>.Ins.SendPacket(packet, iResPacket =>
        {
            if (iResPacket.ReceiveGrownUpRewardsRes.errorCode == 0)
            {
                // Flags only the requested tier locally. IsNeedUpdate is left as it is, so the
                // next sync does not re-read the server.
                grownUpDataList.FirstOrDefault(x => x.growthID == id).IsReceived = true;
                

               
                // The rewards in gotList pass through GetObjClassMany_to_One before display. The
                // caller's callback gets errorCode 0 only when the congratulation frame calls
                // back.
                Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(iResPacket.ReceiveGrownUpRewardsRes.gotList.GetObjClassMany_to_One(), true, () =>
                {
                    if (callback != null)
                        callback(iResPacket.ReceiveGrownUpRewardsRes.errorCode);
                });
            }
            else
            {

                // After any failure the local flags may disagree with the server, so the next
                // SyncGrownUpPacket is forced to fetch state again.
                IsNeedUpdate = true;

                SettingsModule SM = Singleton<SettingsModule>.Ins;

                // Codes -2 to -5 each choose their own message text. Code -1 and any unlisted code
                // share the generic receive_error_message.
                switch (iResPacket.ReceiveGrownUpRewardsRes.errorCode)
                {
                    case -1:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_message),
                            null);
                        break;
                    case -2:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_buy_yet),
                            null);
                        break;
                    case -3:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_already),
                            null);
                        break;
                    case -4:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_empty),
                           null);
                        break;
                    case -5:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_less_lv),
                           null);
                        break;
                    default:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_message),
                           null);
                        break;
                }

                // Unlike the success path, the callback here runs right after the dialog is
                // opened, with the negative code, and does not wait for the dialog to close.
                if (callback != null)
                    callback(iResPacket.ReceiveGrownUpRewardsRes.errorCode);
            }

            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        }, isVirtualPacket);
    }
    /// <summary>
    /// 一鍵領取所有可領取的成長禮包獎勵
    /// </summary>
    /// <param name="callback"></param>
    public void GetRewardAll(Action<int> callback)
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);

        // A tier qualifies when its count is at most the player's level and it is not yet
        // received. Example: at level 12, with tiers of count 5, 10 and 15 where the count-5 tier
        // is already received, only the count-10 tier's growthID is sent.
        int userLv = Singleton<PlayerModule>.Ins.lv;
        // Captured by the response closure, so the success path flags exactly the IDs that were
        // sent. If no tier qualifies, the request still goes out with an empty list.
        var sendPacket = new ReceiveGrownUpRewardsPacket();
        sendPacket.rewardIds.AddRange(grownUpDataList.Where(x => x.count <= userLv && !x.IsReceived).Select(x => x.growthID));

        Singleton<NetWorkModule>.Ins.SendPacket(sendPacket, iResPacket =>
        {
            if (iResPacket.ReceiveGrownUpRewardsRes.errorCode == 0)
            {
                // Flags tiers by the sent IDs, not by any list in the response. Tiers unlocked by
                // a level-up after sending stay unflagged.
                grownUpDataList.ForEach(x => 
                {
                    if (sendPacket.rewardIds.Contains(x.growthID)) 
                        x.IsReceived = true; 
                });

                Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(iResPacket.ReceiveGrownUpRewardsRes.gotList.GetObjClassMany_to_One(), true, () =>
                {
                    // Success always reports 0, matching the errorCode checked above.
                    if (callback != null)
                        callback(0);
                });
            }
            else
            {
                // Same stale-state handling as GetReward, so the next sync fetches server state.
                IsNeedUpdate = true;

                SettingsModule SM = Singleton<SettingsModule>.Ins;

                // Uses the same code-to-message mapping as GetReward.
                switch (iResPacket.ReceiveGrownUpRewardsRes.errorCode)
                {
                    case -1:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_message),
                            null);
                        break;
                    case -2:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_buy_yet),
                            null);
                        break;
                    case -3:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_already),
                            null);
                        break;
                    case -4:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_empty),
                           null);
                        break;
                    case -5:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                           SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_less_lv),
                           null);
                        break;
                    default:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.receive_error_message),
                            null);
                        break;
                }

                // Runs right after the dialog is opened, with the negative server code.
                if (callback != null)
                    callback(iResPacket.ReceiveGrownUpRewardsRes.errorCode);
            }

            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        }, isVirtualPacket);
    }
    /// <summary>
    /// 購買成長禮包
    /// </summary>
    /// <param name="callback"></param>
    public void BuyProduct(Action<bool> callback)
    {
        // Uses Loading(true, false) rather than AlphaLoading. It is closed by Loading(false,
        // false) at the end of the handler on both paths.
        Singleton<LoadingViewModule>.Ins.Loading(true, false);

        Singleton<NetWorkModule>.Ins.SendPacket(new BuyGrownUpProductPacket(), iResPacket =>
        {
            if (iResPacket.BuyGrownUpProductRes.errorCode == 0)
            {
                // Sets IsAlreadyBuy locally without a sync, so IsNeedUpdate and the red dot are
                // not touched here. The returned itemList is applied through
                // SetToDataModule_ReturnDiff, and its return value is not used.
                IsAlreadyBuy = true;
                // 更新物件
                RPSUtility.Logic.SetToDataModule_ReturnDiff(iResPacket.BuyGrownUpProductRes.itemList.GetObjClassMany_to_One());

                if (callback != null)
                    callback(true);
            }
            else
            {
                // On this path only a dialog is shown. The callback is invoked only on success.
                IsNeedUpdate = true;

                SettingsModule SM = Singleton<SettingsModule>.Ins;

                // Codes -1, -2 and -3 each choose a specific buy error text.
                switch (iResPacket.BuyGrownUpProductRes.errorCode)
                {
                    case -1:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_error_not_enough),
                            null);
                        break;
                    case -2:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_error_already),
                            null);
                        break;
                    case -3:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_error_less_vip),
                            null);
                        break;
                    default:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_error_title),
                            SM.GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_error_title),
                            null);
                        break;
                }
            }

            Singleton<LoadingViewModule>.Ins.Loading(false, false);
        }, isVirtualPacket);
    }
    /// <summary>
    /// 根據ID取得成長禮包資料
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GrowthCeremonyData GetGrowthData(int id)
    {
        // Returns null when no tier has this ID. If several tiers share it, the first in list
        // order is returned.
        return grownUpDataList.FirstOrDefault(x => x.growthID == id);
    }
    /// <summary>
    /// 成長禮包取得產品價錢:171
    /// </summary>
    /// <returns></returns>
    public int GetProductPrice()
    {
        // Reads the OtherSettingsData row whose otherSettingsID key is 171 and returns its value
        // field. Nothing is cached between calls.
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
            ExcelEnum.OtherSettingsData.otherSettingsID, 171).value;
    }
    /// <summary>
    /// 是否有一次領取所有而沒領取的
    /// </summary>
    /// <returns></returns>
    public bool CanReceiveAll()
    {
        // Before purchase nothing counts as claimable, whatever the level.
        if (!IsAlreadyBuy)
            return false;

        // Uses the same rule as GetRewardAll's filter, so true means GetRewardAll would send at
        // least one ID. The player's level is read again for each tier checked.
        int count = grownUpDataList.Where(x => x.count <= Singleton<PlayerModule>.Ins.lv && !x.IsReceived).Count();

        return count > 0;
    }
    /// <summary>
    /// 是否已經全部領取過
    /// </summary>
    /// <returns></returns>
    public bool IsAllReceived()
    {
        // Returns false before purchase even when every tier is flagged. After purchase, an empty
        // tier list counts as all received, because zero unreceived tiers gives true.
        if (!IsAlreadyBuy)
            return false;

        int count = grownUpDataList.Where(x => !x.IsReceived).Count();

        return count == 0;
    }
    #endregion
}
