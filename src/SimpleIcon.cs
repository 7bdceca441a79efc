using System;
using UnityEngine;

/// <summary>
/// Shows one picture (an asset prefab) under this object; a new picture replaces the old one, and
/// a load that arrives after a newer request is dropped. With a callback, the caller places the
/// picture itself.
/// </summary>
public class SimpleIcon : SubUIBase
{
    private string m_last_AssetID = string.Empty;

    public void SetIcon(string iAssetID, Action<GameObject> iCreateOverCallBack = null)
    {
        m_last_AssetID = iAssetID;
        if (string.IsNullOrEmpty(iAssetID) || iAssetID == "-1")
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            return;
        }

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iAssetID, iAssetID, (GameObject iIconGO, string iCustomStr) =>
        {
            if (iIconGO == null) { return; }
            if (this == null || iCustomStr != m_last_AssetID)
            {
                Destroy(iIconGO);
                return;
            }
            if (iCreateOverCallBack != null)
            {
                iCreateOverCallBack(iIconGO);
            }
            else
            {
                Utility.AddChild_OnlyMe(iIconGO, gameObject);
            }
        });
    }

    /// <summary>排名 1 到 5 的圖示，其他排名不顯示圖示</summary>
    public void SetRankIcon(int iRank)
    {
        switch (iRank)
        {
            case 1: SetIcon(RPS_Const.RANKICON_1); break;
            case 2: SetIcon(RPS_Const.RANKICON_2); break;
            case 3: SetIcon(RPS_Const.RANKICON_3); break;
            case 4: SetIcon(RPS_Const.RANKICON_4); break;
            case 5: SetIcon(RPS_Const.RANKICON_5); break;
            default: SetIcon(string.Empty); break;
        }
    }
}
