using System;
using UnityEngine;

/// <summary>
/// An icon whose picture and quality frame load separately (role, equipment and costume icons):
/// the callback of LoadPictureAndFrame runs once both have loaded for the latest request; a load
/// that answers an older request is destroyed. Its state marks are children named as the marks.
/// </summary>
public abstract class IconBase_PictureFrame : IconBase
{
    private GameObject m_iconPictureRoot;
    private GameObject m_qualityBoxRoot;

    private bool m_iconReady = false;
    private bool m_qualityReady = false;

    private Action m_onBothLoaded;

    /// <summary>
    /// Asset IDs of the latest request; a load whose ID differs is a stale reply and is destroyed.
    /// </summary>
    private string m_last_IconAssetID = string.Empty;
    private string m_last_QualityAssetID = string.Empty;

    protected virtual void Awake()
    {
        m_iconPictureRoot = GetGO(transform, "icon_img_root");
        m_qualityBoxRoot = GetGO(transform, "icon_Qualitybox_root");
    }

    protected void LoadPictureAndFrame(string iIconAssetID, string iQualityAssetID, Action iOnBothLoaded)
    {
        m_onBothLoaded = iOnBothLoaded;
        m_iconReady = false;
        m_qualityReady = false;
        ChangePicture(iIconAssetID, m_iconPictureRoot, true);
        ChangePicture(iQualityAssetID, m_qualityBoxRoot, false);
    }

    /// <summary>讀取圖片或外框，放到指定的節點下</summary>
    private void ChangePicture(string iAssetID, GameObject iRoot, bool iIsIcon)
    {
        if (iIsIcon) { m_last_IconAssetID = iAssetID; } else { m_last_QualityAssetID = iAssetID; }

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iAssetID, iAssetID, (GameObject iNewGO, string iCustomStr) =>
        {
            string _last = iIsIcon ? m_last_IconAssetID : m_last_QualityAssetID;
            if (this == null || iCustomStr.ToLower() != _last.ToLower())
            {
                if (iNewGO != null) { UnityEngine.Object.Destroy(iNewGO); }
                return;
            }
            if (iNewGO != null && iRoot != null)
            {
                Utility.AddChild_OnlyMe(iNewGO, iRoot);
                if (!iIsIcon) { SetHighligtMaterial(iNewGO); }
            }
            if (iIsIcon) { m_iconReady = true; } else { m_qualityReady = true; }
            if (m_iconReady && m_qualityReady && m_onBothLoaded != null)
            {
                m_onBothLoaded();
            }
        }, true);
    }

    /// <summary>顯示或隱藏一個狀態標記，回傳它 (沒有時為 null)</summary>
    protected GameObject SetControl(string iName, bool iShow)
    {
        GameObject _go = GetGO(iName);
        if (_go != null) { _go.SetActive(iShow); }
        return _go;
    }

    /// <summary>星數 (標記 Star)，0 以下不顯示</summary>
    public void SetStars(int iStarNum)
    {
        GameObject _star = SetControl("Star", iStarNum > 0);
        if (_star != null && iStarNum > 0)
        {
            ExtendFunction.GetorAddComponent<StarAll>(_star).SetStars(iStarNum);
        }
    }

    /// <summary>隱藏 iControls 列舉的所有狀態標記</summary>
    protected void SetControls_Close(Type iControls)
    {
        foreach (string _name in Enum.GetNames(iControls))
        {
            SetControl(_name, false);
        }
    }
}
