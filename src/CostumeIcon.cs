using System;
using UnityEngine;

/// <summary>
/// A costume icon: the costume picture and the quality frame of its star load separately, and the
/// out callback fires once both have loaded for the current init.
/// </summary>
public class CostumeIcon : IconBase
{
    private GameObject m_iconPictureRoot;
    private GameObject m_qualityBoxRoot;

    private Costume m_costume;

    private bool m_iconReady = false;
    private bool m_qualityReady = false;

    private Action<Costume, CostumeIcon> m_outCallBack;

    private string m_last_IconAssetID = string.Empty;
    private string m_last_QualityAssetID = string.Empty;

    void Awake()
    {
        m_iconPictureRoot = GetGO(transform, "icon_img_root");
        m_qualityBoxRoot = GetGO(transform, "icon_Qualitybox_root");
    }

    public void InitCostumeIcon(Costume iCostume, Action<Costume, CostumeIcon> iOutCallBack)
    {
        m_costume = iCostume;
        m_outCallBack = iOutCallBack;
        m_iconReady = false;
        m_qualityReady = false;

        CheckAndSet_IconDebugText(iCostume.costumeID.ToString(), iCostume.CostumesDataSetting.iconID);
        ChangePicture(iCostume.CostumesDataSetting.iconID, m_iconPictureRoot, true);
        ChangePicture(RPSUtility.Logic.GetGeneralFrameAssetID((eQualityTypeData)iCostume.CostumesDataSetting.qualityStar), m_qualityBoxRoot, false);

        //長按功能
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).SetData(iCostume.costumeID, iCostume.costumeSID, null, null);
    }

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
            if (m_iconReady && m_qualityReady && m_outCallBack != null)
            {
                m_outCallBack(m_costume, this);
            }
        }, true);
    }
}
