using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 材料取得途徑: the stage sections that drop a material and the stores that sell it.
/// </summary>
public class MaterialGetInfoModule : DataModuleBase
{
    void Start()
    {
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>掉落此材料的關卡</summary>
    public List<StageSectionData> GetUseStageSectionDataList(int iMaterialID)
    {
        return Singleton<SettingsModule>.Ins.GetSettingsData<StageSectionData>().Where(iSection => iSection.chgToObjID == iMaterialID).ToList();
    }

    /// <summary>
    /// 販賣此材料的商店: each store is checked on its own frame, then the store IDs are handed over.
    /// </summary>
    public IEnumerator GetUseStoreTypeDataList(int iMaterialID, Action<List<int>> iCallBack)
    {
        List<int> _storeIDs = new List<int>();
        foreach (StoreSettingsData _store in Singleton<SettingsModule>.Ins.GetSettingsData<StoreSettingsData>())
        {
            if (Singleton<StoreModule>.Ins.GetItemInStoreCount(_store.storeID, iMaterialID) > 0)
            {
                _storeIDs.Add(_store.storeID);
            }
            yield return null;
        }
        iCallBack(_storeIDs);
    }
}
