/*
 * Shows a story section's name on its button; Awake gathers the text and icon children in the same
 * order as the enum.
 */
using UnityEngine;
using RPSUtility;
using UnityEngine.UI;
using DG.Tweening;

public class BtnStorySection : SubUIBase 
{
    private enum eStage_BtnStorySection_ObjGroup
    {
        None = -1,
        Txt_SectionName,
        Script_EnemyIcon,
        MAX,
    }

    #region 基礎設定
    private GameObject[] m_gameObjectList;
    private StageSectionData m_sectionData;

    void Start()
    {

    }

    private void Awake()
    {
        // Array position follows the enum: 0 is the name text and 1 is the enemy icon.
        m_gameObjectList = GetGOs(gameObject.transform, new string[] { "Story_Text", "Story_Icon" });
    }

    public void Init(StageSectionData iSectionData)
    {
        m_sectionData = iSectionData;
        m_gameObjectList[(int)eStage_BtnStorySection_ObjGroup.Txt_SectionName].GetComponent<Text>().text = m_sectionData.sectionName;
    }

    public void SetSelect(bool iIsSelect)
    {
        
    }
    #endregion




}
