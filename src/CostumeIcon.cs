using System;
using UnityEngine;

/// <summary>
/// A costume icon: the costume picture and the quality frame of its star load separately, and the
/// out callback fires once both have loaded for the current init.
/// </summary>
public class CostumeIcon : IconBase_PictureFrame
{
    private Costume m_costume;

    public void InitCostumeIcon(Costume iCostume, Action<Costume, CostumeIcon> iOutCallBack)
    {
        m_costume = iCostume;

        CheckAndSet_IconDebugText(iCostume.costumeID.ToString(), iCostume.CostumesDataSetting.iconID);
        LoadPictureAndFrame(iCostume.CostumesDataSetting.iconID, RPSUtility.Logic.GetGeneralFrameAssetID((eQualityTypeData)iCostume.CostumesDataSetting.qualityStar), () =>
        {
            if (iOutCallBack != null) { iOutCallBack(m_costume, this); }
        });

        //長按功能
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).SetData(iCostume.costumeID, iCostume.costumeSID, null, null);
    }
}
