/*
 * Displays a gemstone as an icon built on IconBase_new. Awake caches the level label, MAX label
 * and selection tick, and adds StarAll to the star row. Both SetGemData overloads store the
 * gemstone, load its icon through ChangeIconAndQuality and then set the select light, stars and
 * level labels. The plain overload stores a parameterless click command in the base class, while
 * the generic one hands a custom object and a typed command to the click wiring. SetEmbellish
 * reads m_gemstoneData, so a SetGemData call must come first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GemstoneDataIcon : IconBase_new
{
    #region Temp Data Value
    private Text m_Lv;                          //等級文字
    private Text m_MAX;                         //MAX文字
    private GameObject m_selectedGemstone;

    #endregion

    private Gemstone m_gemstoneData = null;                 //資料

    void Awake()
    {
        InitIconBase();
        m_Lv = GetGO(transform, "Lv_Text").GetComponent<Text>();
        m_MAX = GetGO(transform, "TitleLv_Text").GetComponent<Text>();
        m_selectedGemstone = GetGO(transform, "Select_Tick");
        m_selectedGemstone.SetActive(false);
        m_star = GetGO(transform, "StarAll");
        m_star.AddComponent<StarAll>();
        InitPosScale();
    }

    public void SetGemData(Gemstone iData, System.Action<GameObject> iCallBack = null,
        Action iBtnCommand = null, bool iShowDetail = true)
    {
        // Only logs; execution continues, and the iData.Setting access below then throws on null.
        if (iData == null) { Debug.LogError("物品Prefab，SetData傳入物品資料是Null"); }
        m_gemstoneData = iData;

        // OnBtnClick and the long-press tips wired in BtnCallback read this base field.
        m_clickCommand = iBtnCommand;

        // An empty frame ID makes ChangeQualityIcon load no frame and call the callback at once
        // with null, so the existing frame child stays.
        string _FrameAssetID = string.Empty;

        ChangeIconAndQuality(iData.Setting.colorData.gemIcon, _FrameAssetID, (GameObject _GO) =>
        {
            BtnCallback(iShowDetail, iData.ID, iData.SerialID, iCallBack);
        });

        // Repeats the current selected flag, because the icon object may be reused for other data.
        m_icon_Select_Light.SetActive(m_selected);

        //星數文字設置（不顯示星數文字！！！取代為想要的星星數量顯示數）
        SetStars(iData.Setting.star);

        SetEmbellish();

        InitPosScale();
    }

    public void SetGemData<T>(T iCustomObj, Gemstone iData, System.Action<GameObject> iCallBack = null,
        Action<bool, T> iBtnCommand = null, bool iShowDetail = true)       
    {
        if (iData == null) { Debug.LogError("物品Prefab，SetData傳入物品資料是Null"); }
        m_gemstoneData = iData;

        string _FrameAssetID = string.Empty;

        ChangeIconAndQuality(iData.Setting.colorData.gemIcon, _FrameAssetID, (GameObject _GO) =>
        {
            BtnCallback(iCustomObj, iShowDetail, iData.ID, iData.SerialID, iBtnCommand, iCallBack);
        });

        m_icon_Select_Light.SetActive(m_selected);

        //星數文字設置（不顯示星數文字！！！取代為想要的星星數量顯示數）
        SetStars(iData.Setting.star);

        SetEmbellish();

        InitPosScale();
    }

    /// <summary>寶珠資料取得</summary>
    public Gemstone GetGemData()
    {
        if (m_gemstoneData == null) { Debug.LogError("寶珠Prefab，寶珠資料是Null"); }
        return m_gemstoneData;
    }

    public void SetEmbellish()
    {
        // At max level the MAX label replaces the level label.
        if (m_gemstoneData.IsMaxLv)
        {
            m_MAX.text = string.Format(GetGameText(eGameText.UIPhrase.Global.max_text));
            m_MAX.gameObject.SetActive(true);
            m_Lv.gameObject.SetActive(false);
        }
        else
        {
            m_Lv.text = string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), m_gemstoneData.Lv.ToString());
            // Level 0 hides the label; level 3, for example, shows the lv_text format filled with
            // "3".
            m_Lv.gameObject.SetActive(m_gemstoneData.Lv == 0 ? false : true);
            m_MAX.gameObject.SetActive(false);
        }
    }

    /// <summary> 選擇寶珠 Pass true/false</summary>
    public void SelectedGemstone(bool iSelected)
    {
        // The tick is separate from the base selection light driven by selected.
        m_selectedGemstone.SetActive(iSelected);
    }

}
