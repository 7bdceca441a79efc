/*
 * Shows one hero in a selectable list cell. Awake caches five child objects by name and puts a
 * click handler on the cell; SetRoleMain fills in the name, fight-power label and value, and the
 * role icon, and also puts a click handler on the loaded icon. Either click passes the stored
 * RoleMain to one static callback shared by every cell, so SetRoleIconClickEvent must be called
 * before the first click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Cell_SelectHero : SubUIBase
{
    #region 參數

    /// <summary>
    /// Each value from Select to Txt_FightPowerValue is an index into m_gameObjectList, so their
    /// order must match the name order passed to GetGOs in Awake; None and MAX are not indices.
    /// </summary>
    private enum eSelectHero_ObjGroup
    {
        None = -1,
        Select,     //選取框
        Icon,       //圖片（角色頭像）
        Name,       //名字
        Txt_FightPower,       //戰鬥力
        Txt_FightPowerValue,   //戰鬥力數值
        MAX
    }

    private GameObject[] m_gameObjectList;

    private RoleMain m_myRoleMain;

    /// <summary>
    /// Static, so one assignment applies to all cells and replaces the handler set before.
    /// </summary>
    private static Action<RoleMain> m_stc_RoleIconClickEvent;

    #endregion 參數

    #region MonoBehaviour

    void Start()
    {
    }

    void Awake()
    {
        m_gameObjectList = GetGOs(
                      "Img_Bg",
                      "Hero_Icon_Root",
                      "Text_HeroName",
                      "Text_Ability",
                      "Text_AbilityNumber"
            );

        ExtendFunction.GetorAddComponent<BtnClickEvent>(gameObject).OnBtnClickCall = OnBtnClick;
    }

    #endregion MonoBehaviour

    private void OnBtnClick()
    {
        m_stc_RoleIconClickEvent(m_myRoleMain);
    }

    public void SetRoleMain(RoleMain iRoleMain)
    {
        m_myRoleMain = iRoleMain;

        ExtendFunction.SetText(m_gameObjectList[(int)eSelectHero_ObjGroup.Name], iRoleMain.Name_byQuality);
        ExtendFunction.SetText(m_gameObjectList[(int)eSelectHero_ObjGroup.Txt_FightPowerValue],
                       BattleValueInterFace.GetRolesPower(iRoleMain).ToString());
        ExtendFunction.SetText(m_gameObjectList[(int)eSelectHero_ObjGroup.Txt_FightPower],
                       eGameText.UIPhrase.CharacterGrowth.sort_type_fighting);

        ExtendFunction.GetorAddComponent<CacheRoleIcon_SubUI>(m_gameObjectList[(int)eSelectHero_ObjGroup.Icon]).
            SetRole(m_myRoleMain,
                   (RoleMainIcon iRoleIcon) => { iRoleIcon.SetIconType_Role(false);
            // Checks first, so an icon that already has a click handler is not given a second one.
            if (iRoleIcon.gameObject.GetComponent<BtnClickEvent>() == false)
                    iRoleIcon.gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = OnBtnClick;
        });
    }

    public static void SetRoleIconClickEvent(Action<RoleMain> iRoleIconClickEvent)
    {
        m_stc_RoleIconClickEvent = iRoleIconClickEvent;
    }
}
