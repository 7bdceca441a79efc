/*
 * Holds a story region's ID and selection flag, and shows the child "Wind_NoLocksBg" only while
 * the region is not selected.
 */
using UnityEngine;
using RPSUtility;
using com.teldatia.game.protobuf;

public class BtnStoryRegion : MonoBehaviour
{
    #region 基礎設定
    public int areaOpenCount { set; get; }
    public int m_regionID;
    public bool m_isSelect;

    public void Init(int iRegionID, bool iIsSelect)
    {
        m_regionID = iRegionID;
        m_isSelect = iIsSelect;


        // Find looks the child up again on every call; without that child, the SetActive call
        // fails.
        Transform _Feather = gameObject.transform.Find("Wind_NoLocksBg");

        _Feather.gameObject.SetActive(!m_isSelect);
    }

    public void SetSelect(bool iIsSelect)
    {
        Transform _Feather = gameObject.transform.Find("Wind_NoLocksBg");

        _Feather.gameObject.SetActive(!iIsSelect);
    }

    void Start()
    {

    }
    #endregion




}
