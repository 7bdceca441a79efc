/*
 * Keeps the player's gem package as a list and applies strengthen, star-promote and tone
 * operations to it, reading gem rules from SettingsModule. SetGemsFromServer converts server gem
 * records and sorts them into the package. It must run before any package method, because the list
 * is only created there. Tone lookups go through GetReviewTonedGemSetting, which both the preview
 * and OnTonedGem use. Replacements find the slot by SerialID, so the new gem takes the old one's
 * place in the list order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GemstoneModule : DataModuleBase
{
    /// <summary>
    /// Cached once in Awake, so later toned-rule lookups filter this array instead of querying
    /// SettingsModule.
    /// </summary>
    private GemTonedData[] m_AryOfGemTonedSetting;

    /// <summary>
    /// -1 means not yet loaded; GetGemMaxLv fills it on first call and reuses it afterwards.
    /// </summary>
    private int m_GemMaxLv = -1;

    private List<Gemstone> m_gem_InPackage;


    #region [Public][Override]

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(System.Action iPrepareForDestroyEndCallBack)
    {
    }
    #endregion

    #region [Private]

    private void Awake()
    {
        m_AryOfGemTonedSetting = Singleton<SettingsModule>.Ins.GetSettingsData<GemTonedData>().ToArray();
    }
    #endregion

    #region [Public Function]

    public GemTonedData[] GetTonedSetting(Gemstone iTargetGem)
    {
        // Returns every rule whose major gem matches the target, so the result may be empty.
        GemTonedData[] iRes = m_AryOfGemTonedSetting.Where(iData => { return iData.majorGemstoneId == iTargetGem.ID; }).ToArray();
        return iRes;
    }

    public GemTonedData GetReviewTonedGemSetting(Gemstone iTargetGem, Gemstone iStuffGem)
    {
        GemTonedData[] iAryRes = m_AryOfGemTonedSetting.Where(iData => { return iData.majorGemstoneId == iTargetGem.ID && iData.sacrificeGemstoneId == iStuffGem.ID; }).ToArray();
        // Only an exact single match counts. Two or more matching rules log an error, and none
        // logs a message; both cases fall through to null.
        if (iAryRes.Length == 1)
        {
            return iAryRes[0];
        }
        else if (iAryRes.Length > 1)
        {
            Debug.LogError("Duplicate setting data for GemTonedData ID : " + iAryRes[0].majorGemstoneId);
        }
		else
		{
			Debug.Log("Both of Gem can't Toned");
		}

        return null;
    }

    public Gemstone GetReviewTonedGem(Gemstone iTargetGem, Gemstone iStuffGem)
    {
        GemTonedData iSetting = GetReviewTonedGemSetting(iTargetGem, iStuffGem);

        if (iSetting != null)
        {
            // The preview keeps the target's level but passes 0 where OnTonedGem passes the
            // SerialID, so it is not tied to a package slot.
            return new Gemstone(iSetting.tonedGemstone.stoneID, iTargetGem.Lv, 0, 0);
        }
        return Gemstone.Empty;
    }

    public int GetGemMaxLv()
    {
        if (m_GemMaxLv < 0)
        {
            m_GemMaxLv = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, RPS_Const.OthersettingID_MaxGemstoneLv).value;
        }
        return m_GemMaxLv;
    }

    public Gemstone[] GetGemstonesInGemstonePack()
    {
        return this.m_gem_InPackage.ToArray();
    }


    #region [Modify]

    public void RemoveGem(Gemstone iRemoveGem)
    {
        // List.Remove drops only the first element equal to the gem and does nothing if none
        // matches.
        m_gem_InPackage.Remove(iRemoveGem);
    }

    public void RemoveGem(Gemstone[] iAry_RemoveGem)
    {
        int mIterate = iAry_RemoveGem.Length;
        for (int i = 0; i < mIterate; i++)
        {
            RemoveGem(iAry_RemoveGem[i]);
        }
    }

    public void ReturnGem(Gemstone iReturnGem)
    {
        m_gem_InPackage.Add(iReturnGem);
    }

    public void OnStrengthGem(Gemstone iTargetGem, Gemstone[] iAry_StuffGem)
    {
        int mProvideExp = 0;
        // Exp is summed before the target is promoted. For example, stuff gems giving 30 and 50
        // exp add 80 in a single PromoteExp call, and both are removed from the package.
        foreach (var mStuffGem in iAry_StuffGem)
        {
            mProvideExp += mStuffGem.GetProvideExp();
            RemoveGem(mStuffGem);
        }
        iTargetGem.PromoteExp(mProvideExp);
    }

    public Gemstone OnPromoteGem(Gemstone iTargetGem, Gemstone iStuffGem)
    {
        Gemstone iPromotedGem = iTargetGem.PromoteStar();

        // The promoted gem replaces the target in place, found by the target's SerialID, so the
        // package order is kept.
        ReplaceGemInPackage(iTargetGem, iPromotedGem);
        RemoveGem(iStuffGem);
        return iPromotedGem;
    }

    public Gemstone OnTonedGem(Gemstone iTargetGem, Gemstone iStuffGem)
    {
        GemTonedData iSetting = GetReviewTonedGemSetting(iTargetGem, iStuffGem);
        // Reuses the target's SerialID so the toned gem keeps the target's identity and can be
        // found by later slot lookups.
        Gemstone iGem = new Gemstone(iSetting.tonedGemstone.stoneID, iTargetGem.Lv, 0, iTargetGem.SerialID);

        ReplaceGemInPackage(iTargetGem, iGem);
        RemoveGem(iStuffGem);
        return iGem;
    }

    private int FindTargetGemIdx(Gemstone iTargetGem)
    {
        return m_gem_InPackage.FindIndex(iGem => iGem.SerialID == iTargetGem.SerialID);
    }

    private void ReplaceGemInPackage(Gemstone iTargetGem, Gemstone iReplaceGem)
    {
        int mTargeteIdx = FindTargetGemIdx(iTargetGem);
        m_gem_InPackage[mTargeteIdx] = iReplaceGem;
    }

    #endregion

    #region [Server]

    /// <summary>
    /// 依資料庫存儲順序, Build 出預設排序規則.
    /// </summary>
    public void SetGemsFromServer(List<com.teldatia.game.protobuf.GemClass> iGem_Server)
    {
        List<Gemstone> mLzt_GemWithServerClz = GetLzt_TranslateBy(iGem_Server);
        // The converted list is sorted by the All filter before it becomes the package.
        this.m_gem_InPackage = FilterGems.GetFilter(eFilterGem.All).GetListSortGemsBy(mLzt_GemWithServerClz.ToArray());
    }

    public List<Gemstone> SetGemsForBattle(List<com.teldatia.game.protobuf.GemClass> iLzt_AddGem)
    {
        // Converts only; the result is not added to the package.
        return GetLzt_TranslateBy(iLzt_AddGem);
    }
    #endregion

    public void CancelGem_EquipRole(Gemstone iBeCancelledGem)
    {

    }

    public void RegisterGem_EquipRole(RoleMain iEquipRole, Gemstone iEquipGem)
    {
    }

    public bool isGemBagFull()
    {
        int gemmaxBagVolome = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 2).value;
        // The package counts as full once its size reaches or passes the value of settings row 2.
        return (gemmaxBagVolome <= m_gem_InPackage.Count);
    }

    public List<Gemstone> GetLzt_TranslateBy(List<com.teldatia.game.protobuf.GemClass> iLzt_GemClz)
    {
        List<Gemstone> mLzt_Gem = new List<Gemstone>();
        foreach (var mGem in iLzt_GemClz)
        {
            // Relies on a conversion from the server GemClass to Gemstone for each element.
            mLzt_Gem.Add(mGem);
        }
        return mLzt_Gem;
    }

    public List<com.teldatia.game.protobuf.GemClass> GetLzt_TranslateBy(List<Gemstone> iLzt_Gemstone)
    {
        List<com.teldatia.game.protobuf.GemClass> mLzt_Gem = new List<com.teldatia.game.protobuf.GemClass>();

        // Declaring the loop variable as GemClass makes C# apply an explicit conversion to each
        // Gemstone.
        foreach (com.teldatia.game.protobuf.GemClass mGem in iLzt_Gemstone)
        {
            mLzt_Gem.Add(mGem);
        }
        return mLzt_Gem;
    }
    
    #endregion
}
