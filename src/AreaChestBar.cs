/*
 * Shows an area's star progress toward its three-star chest. SetData writes allStar over
 * starCount3 as text and as an image fill, then binds the chest button to the area. Awake caches
 * the three children, so SetData needs Awake to have run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class AreaChestBar : SubUIBase
{
    /// <summary>
    /// Indexed by eStage_AreaChestBar_ObjGroup, so its order must match the names given in Awake.
    /// </summary>
    GameObject[] m_gameObjectList;

    /// <summary>
    /// 组件名称
    /// </summary>
    enum eStage_AreaChestBar_ObjGroup
    {
        None = -1,

        Script_StarPercentage,
        Obj_GoldChest,
        Txt_StarCount,

        MAX,
    }

    void Start()
    {

    }

    private void Awake()
    {
        m_gameObjectList = GetGOs(transform, new string[] {
                                                           "DatabaseBar",
                                                           "Gold",
                                                           "ClearingBottom_Text",
                                                          });

    }

    public void SetData( StageAreaData iAreaData,Action<bool> iOnClickCallback)
    {
        //刷新寶箱階段
        string upDataTextStr = string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), iAreaData.allStar.ToString(), iAreaData.starCount3.ToString());
        m_gameObjectList[(int)eStage_AreaChestBar_ObjGroup.Txt_StarCount].GetComponent<Text>().text = upDataTextStr;
        // The fill ratio is allStar over starCount3; 12 of 24 gives 0.5.
        SetImageFillment(m_gameObjectList[(int)eStage_AreaChestBar_ObjGroup.Script_StarPercentage].GetComponent<Image>(), (float)iAreaData.allStar / (float)iAreaData.starCount3);

        // A BtnChest is added on the first call and reused afterwards; either way Init runs again
        // with the new area, the Three chest level and the callback.
        if (m_gameObjectList[(int)eStage_AreaChestBar_ObjGroup.Obj_GoldChest].GetComponent<BtnChest>() == null)
            m_gameObjectList[(int)eStage_AreaChestBar_ObjGroup.Obj_GoldChest].AddComponent<BtnChest>().Init(iAreaData, StageModule.eStarChestLv.Three, iOnClickCallback);
        else
            m_gameObjectList[(int)eStage_AreaChestBar_ObjGroup.Obj_GoldChest].GetComponent<BtnChest>().Init(iAreaData, StageModule.eStarChestLv.Three, iOnClickCallback);
    }
}
