using UnityEngine;

/// <summary>
/// The name, level and stars shown above one team member on the home page, with the member's 3D
/// model. An empty slot masks (hides) all of them.
/// </summary>
public class Home_Role : SubUIBase
{
    private GameObject m_name;
    private GameObject m_lv;
    private GameObject m_star;
    private GameObject m_model;

    void Awake()
    {
        m_name = GetGO("Name_Text");
        m_lv = GetGO("Lv_Text");
        m_star = GetGO("Star");
    }

    /// <summary>空的隊伍位置: 名稱、等級、星數與模型都不顯示</summary>
    public void SetAllGameObjectMask()
    {
        SetActive(m_name, false);
        SetActive(m_lv, false);
        SetActive(m_star, false);
        SetActive(m_model, false);
    }

    public void SetRoleName(string iName)
    {
        SetActive(m_name, true);
        if (m_name != null) { m_name.SetText(iName); }
    }

    public void SetRoleLv(string iLv)
    {
        SetActive(m_lv, true);
        if (m_lv != null) { m_lv.SetText(eGameText.UIPhrase.Global.lv_text, iLv); }
    }

    public void SetStars(int iStarNum)
    {
        SetActive(m_star, true);
        if (m_star != null) { ExtendFunction.GetorAddComponent<StarAll>(m_star).SetStars(iStarNum); }
    }

    public void SetModel(GameObject iModel)
    {
        m_model = iModel;
        SetActive(m_model, true);
    }

    private static void SetActive(GameObject iGO, bool iActive)
    {
        if (iGO != null) { iGO.SetActive(iActive); }
    }
}
