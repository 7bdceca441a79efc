/*
 * Tracks a goddess wish pool: the active pool ID, the number of purchases made and the end time,
 * all taken from a sync packet. The pool ID selects a GoddessWishData row. Its store ID selects a
 * list of step rows, one per purchase, each naming the item and cost for that purchase.
 * HasWishActivity decides whether cached data still applies, and SyncGoddessWishPool contacts the
 * server only when it does not. Opening the window and the home-page red point build on that
 * check, and MakeAWish advances the purchase count locally after each successful purchase.
 */
using com.teldatia.game.protobuf;
using System;
using System.Collections.Generic;
using System.Linq;

public class GoddessWishPoolModule : DataModuleBase
{
    #region Property
    public int nowCount { get; set; }
    public int nowPoolId { get; set; }
    public DateTime endTime { get; set; }
    #endregion

    #region override
    public GoddessWishPoolModule()
    {
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        // With the pool ID at 0, HasWishActivity is false, so the next sync goes to the server;
        // endTime is left as it was.
        nowPoolId = 0;
        nowCount = 0;
    }
    #endregion

    #region Public Functions
    public void OpenGoddessWishPoolWindow(Action callback)
    {
        // Syncs first so the pool check below uses fresh data when the cache has expired.
        SyncGoddessWishPool(() =>
        {
            GoddessWishData data = this.GetWishData();
            // Without a pool or its settings row, an error dialog is shown and the callback runs
            // when it is dismissed.
            if (this.nowPoolId <= 0 || data == null)
            {
                SettingsModule settings = Singleton<SettingsModule>.Ins;
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    settings.GetGameText(eGameText.UIPhrase.GoddessWishPool.wish_error_title),
                    settings.GetGameText(eGameText.UIPhrase.GoddessWishPool.wish_error_empty),
                    () =>
                    {
                        if (callback != null) { callback(); }
                    }
                );
            }
            else
            {
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Goddess_Pool>(
                    "Global_Goddess_Window",
                    (goddessWishUI) =>
                    {
                        if (callback != null) { callback(); }
                    }
                );
            }
        });
    }

    public void SyncGoddessWishPool(Action callback)
    {
        // Skips the request while the cached pool is still active; in that case the callback runs
        // at once.
        if (HasWishActivity())
        {
            if (callback != null) { callback(); }
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<NetWorkModule>.Ins.SendPacket(
                new SyncGoddessWishPacket(),
                (iResPacket) =>
                {
                    this.nowPoolId = iResPacket.SyncGoddessWishRes.poolId;
                    // The server count is stored minus one. For example, a count of 3 gives
                    // nowCount 2, so GetStepData looks up the step with purchaseTimes 3.
                    this.nowCount = iResPacket.SyncGoddessWishRes.count - 1;
                    this.endTime = Utility.ServerLongToDateTime(iResPacket.SyncGoddessWishRes.endTime);

                    if (callback != null) { callback(); }
                    Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                });
        }
    }

    public void MakeAWish(Action<BuyGoddessWishRewardRes> callback)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(
            new BuyGoddessWishRewardPacket()
            {
                poolId = nowPoolId
            },
            (iResPacket) =>
            {
                BuyGoddessWishRewardRes response = iResPacket.BuyGoddessWishRewardRes;
                if (response.errorCode == 0)
                {
                    // The count advances locally rather than through a new sync, so the next step
                    // row is used for the following purchase.
                    this.nowCount++;

                    if (callback != null) { callback(response); }
                }
                else
                {
                    SettingsModule settings = Singleton<SettingsModule>.Ins;
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        settings.GetGameText(eGameText.UIPhrase.GoddessWishPool.wish_error_title),
                        settings.GetGameText(eGameText.UIPhrase.GoddessWishPool.wish_error_message),
                        () =>
                        {
                            // The callback also runs on failure, after the dialog closes, so
                            // callers must check errorCode themselves.
                            if (callback != null) { callback(response); }
                        }
                    );
                }
            }
        );
    }

    public ItemData GetUsedItem()
    {
        StepTollSystemData stepData = GetStepData();
        if (stepData != null) { return stepData.itemID; }
        return null;
    }

    public int GetUsedItemHasAmount()
    {
        ItemData item = GetUsedItem();
        if (item != null)
        {
            // The owned amount is read from ItemModule by the step's item ID; 0 when there is no
            // current step.
            return Singleton<ItemModule>.Ins.GetItem(item.itemID).amount;
        }
        return 0;
    }

    public int GetUsedItemCost()
    {
        StepTollSystemData stepData = GetStepData();
        if (stepData != null) { return stepData.itemCost; }
        return -1;
    }

    public int GetLastAmount()
    {
        // Remaining purchases equal the step count minus purchases made. For example, 5 steps with
        // nowCount 2 leave 3.
        return GetStepList().Count - nowCount;
    }

    #endregion

    #region Private Functions
    private GoddessWishData GetWishData()
    {
        return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<GoddessWishData>(
            ExcelEnum.GoddessWishData.goddessID, nowPoolId);
    }

    private StepTollSystemData GetStepData()
    {
        List<StepTollSystemData> datas = GetStepList();
        // Picks the step for the next purchase: purchaseTimes equals nowCount plus one. Null once
        // every step has been used.
        return datas.FirstOrDefault(x => x.purchaseTimes == nowCount + 1);
    }

    private List<StepTollSystemData> GetStepList()
    {
        GoddessWishData wishData = GetWishData();
        return Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<StepTollSystemData>>(
            ExcelEnum.StepTollSystemData.storeID, wishData.goddessStoreID);
    }

    public bool HasWishActivity()
    {
        // Checks run in this order so GetLastAmount, which reads the wish row's store ID, is only
        // reached once the row is known to exist.
        if (this.nowPoolId <= 0) { return false; }
        if (GetWishData() == null) { return false; }
        if (GetLastAmount() <= 0) { return false; }
        // Expires once server time passes endTime, even if purchases remain.
        if (Singleton<TimeModule>.Ins.ServerTime > this.endTime) { return false; }

        return true;
    }

    public bool ShouldShowRedPointInHomepage
    {
        get
        {
            if (HasWishActivity() && GetLastAmount() > 0)
            {
                // Shows the red point only while the player owns at least the item cost of the
                // next step.
                if (GetUsedItemHasAmount() >= GetUsedItemCost())
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion
}
