/*
 * Drop-down for picking a sort type. Awake hides the row template and the list and makes the whole
 * object toggle the list; Start clones one row per eType except Empty. Choosing a different row
 * updates the label and chosen marker, saves the choice under the key given to
 * GetValue_ByLocalKEY, and calls the listener, which must be set by then.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuickSortLayout : SubUIBase
{
    public enum eType
    {
        /// <summary>
        /// Empty is -1 so the real types count from 0 and match the order of the rows created in
        /// Start, which OnUpdate_TypeBtnChosenState uses as child indices.
        /// </summary>
        Empty = -1,
        FightingPower,
        Level,
        Quality,
        Star,
    }

    private string m_key = string.Empty;
    private GameObject m_copy;
    private GameObject m_group_quickSort;
    private GameObject m_txt_NowQuickSort;

    private GameObject m_last_Chosen;
    private eType m_last_eType;
    private Action<eType> m_clickAction;

    private void Awake()
    {
        m_copy = GetGO("copy");
        m_group_quickSort = GetGO("SortingList");
        m_txt_NowQuickSort = GetGO("Text");

        gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_IntoQuickSort;
        // Clearing the marker on the template keeps every cloned row unmarked until it is
        // selected.
        GetGO(m_copy.transform, "Chosen_Image").SetActive(false);

        m_copy.SetActive(false);
        m_group_quickSort.SetActive(false);
    }

    private void Start()
    {
        foreach (eType eQuickSort in Enum.GetValues(typeof(eType)))
        {
            if (eQuickSort == eType.Empty) continue;

            GameObject gameObject = Instantiate(m_copy);
            gameObject.SetActive(true);

            string typeName = GetTypeName(eQuickSort);
            ExtendFunction.SetText(GetGO(gameObject.transform, "Type_Text"), typeName);
            
            gameObject.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eType>(eQuickSort, (iBool, ieQuickSort) =>
            {
                // Clicking the row that is already chosen does nothing.
                if (m_last_eType != ieQuickSort)
                {
                    SetNowQuickSort(ieQuickSort);
                    OnUpdate_TypeBtnChosenState();
                    SaveKeyValue();

                    m_clickAction(ieQuickSort);
                }
            }, "-1");

            Utility.AddChild(gameObject, m_group_quickSort, false);
        }
    }

    void OnClick_IntoQuickSort()
    {
        m_group_quickSort.SetActive(!m_group_quickSort.activeSelf);

        if (m_group_quickSort.activeSelf)
        {
            PlaySE("01_ClickInto");
            OnUpdate_TypeBtnChosenState();
        }
        else
        {
            PlaySE("02_ClickBack");
        }
    }

    void OnUpdate_TypeBtnChosenState()
    {
        if (m_last_Chosen) m_last_Chosen.SetActive(false);
        // The enum value is used as the child index, e.g. Quality (2) picks the third row.
        m_last_Chosen = GetGO(m_group_quickSort.transform.GetChild((int)m_last_eType), "Chosen_Image");
        m_last_Chosen.SetActive(true);
    }

    void SetNowQuickSort(eType ieQuickSort)
    {
        m_last_eType = ieQuickSort;
        ExtendFunction.SetText(m_txt_NowQuickSort, GetTypeName(ieQuickSort));
    }

    string GetTypeName(eType ieType)
    {
        switch (ieType)
        {
            case eType.Level:
                return GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_level);

            case eType.Quality:
                return GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_quality);

            case eType.Star:
                return GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_star);

            case eType.FightingPower:
                return GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_fighting);
        }

        return string.Empty;
    }

    void SaveKeyValue()
    {
        // Nothing is saved until GetValue_ByLocalKEY has set a non-empty key.
        if (!string.IsNullOrEmpty(m_key))
        {
            Singleton<PlayerPrefsModule>.Ins.SetInt(m_key, (int)m_last_eType);
        }
    }

    public void SetOnQuickSortClickListener(Action<eType> iClickAction)
    {
        m_clickAction = iClickAction;
    }

    public eType GetValue_ByLocalKEY(string iKEY)
    {
        if (!string.IsNullOrEmpty(iKEY))
        {
            m_key = iKEY;
            // With no stored value, the default 0 selects FightingPower.
            SetNowQuickSort((eType)Singleton<PlayerPrefsModule>.Ins.GetInt(m_key, 0));
        }
        
        // An empty key leaves the current type unchanged, which is FightingPower if none was ever
        // set.
        return m_last_eType;        
    }
}
