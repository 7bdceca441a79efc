/*
 * Shows a goddess as an icon with in-use and locked badges and a name label. Awake hides the
 * badges and the name; SetGoddessData stores the data, loads the icon with the white general
 * frame, sets the badges from the goddess state and shows the name. ReFlashItemData reruns
 * SetGoddessData with the stored goddess, so it needs a prior set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GoddessDataIcon : IconBase_new
{
    #region Temp Data Value

    public GameObject m_inUse;
    public GameObject m_lock;
    public GameObject m_name;
    #endregion

    private Goddess m_goddess = null;           //資料

    void Awake()
    {
        InitIconBase();
        m_inUse = GetGO(transform, "Using");
        m_inUse.SetActive(false);
        m_lock = GetGO(transform, "Lock");
        m_lock.SetActive(false);
        m_name = GetGO(transform, "Text_name");
        m_name.SetActive(false);
        InitPosScale();
    }

    public void SetGoddessData(Goddess iData, System.Action<GameObject> iCallBack = null)
    {
        if (iData == null) { Debug.LogError("女神Prefab，SetData傳入物品資料是Null"); }
        m_goddess = iData;

        // A non-empty frame ID, so ChangeQualityIcon replaces the frame and iCallBack receives the
        // loaded frame object.
        string _FrameAssetID = RPSUtility.Logic.GetGeneralFrameAssetID(eQualityTypeData.White);

        ChangeIconAndQuality(iData.GoddessDataSetting.goddessIcon, _FrameAssetID, iCallBack);

        // A state not listed here leaves both badges as they were.
        switch (iData.goddessState)
        {
            case eGoddessState.useing: m_inUse.SetActive(true); m_lock.SetActive(false); break;
            case eGoddessState.unlock: m_inUse.SetActive(false); m_lock.SetActive(false); break;
            case eGoddessState.locked: m_inUse.SetActive(false); m_lock.SetActive(true); break;
        }

        m_icon_Select_Light.SetActive(m_selected);
        m_name.GetComponent<Text>().text = iData.GoddessDataSetting.goddessName;
        m_name.SetActive(true);
        InitPosScale();
    }

    /// <summary>女神資料取得</summary>
    public Goddess GetGoddessData()
    {
        if (m_goddess == null) { Debug.LogError("女神Prefab，物品資料是Null"); }
        return m_goddess;
    }

    public void ReFlashItemData(System.Action<GameObject> iCallback = null)
    {
        // Passes the stored goddess back in, so a null m_goddess logs and then throws in
        // SetGoddessData.
        SetGoddessData(m_goddess, iCallback);
    }
}
