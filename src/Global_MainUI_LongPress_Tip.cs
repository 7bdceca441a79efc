/*
 * Shows a tip or preview when an icon is long-pressed. One of the SetData overloads first records
 * what the icon stands for: an id with its kind worked out from the id, a skill, or plain text.
 * The method then hooks a LongPressEvent on the same object. When the press starts, any open tip
 * is destroyed and SelectedMethodById chooses the panel to build from m_type. When the press ends,
 * the tip is torn down. Tip panels are created asynchronously through callbacks, so m_TipView and
 * isCloseUp are shared between the open and close paths to deal with a release that comes before
 * the panel exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Global_MainUI_LongPress_Tip : MonoBehaviour {

    #region member
    private UnityEngine.GameObject m_icon;
    int m_Id;
    int m_Sid;
    eObjType m_type;
    RoleMain m_OtherRoleMain;
    bool m_isEnterRoleLibrary = false;
    /// <summary>
    /// This is a format string read once when the component is constructed; its single argument is
    /// an owned amount.
    /// </summary>
    string TextAmount = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.LongPressTip.own_num);
    /// <summary>
    /// This text is shown only when m_type is textOnly.
    /// </summary>
    string m_TextTipStr = string.Empty;
    Item m_item;
    RoleMain m_role;
    Gemstone m_gem;
    Costume m_cos;
    Skill m_skill;
    MainUIBase m_TipView;
    /// <summary>
    /// This flag is set when the press is released before the tip's creation callback has run. The
    /// callback then destroys the new tip at once instead of keeping it.
    /// </summary>
    bool isCloseUp = false;
    #endregion member

    #region method
    /// <summary>
    /// Call this before the user can press, because the long-press handlers read only the fields
    /// set here. m_skill and m_isEnterRoleLibrary are cleared so that a skill or library flag from
    /// an earlier binding does not leak into this one.
    /// </summary>
    public void SetData<T>(int iId, int sid, T iCustomObj, System.Action<bool, T> iOnBtnClickCallWithCustomObj = null, UnityEngine.GameObject iIcon = null)
    {
        if (iIcon == null)
        {
            this.m_icon = this.gameObject;
        }
        else
        {
            this.m_icon = iIcon;
        }

        m_Id = iId;
        m_Sid = sid;
        // The kind is worked out from the id alone. An id that no range check accepts becomes
        // none, which leads to the warning branch in SelectedMethodById.
        m_type = ConvertIdToType(iId);
        m_skill = null;
        m_isEnterRoleLibrary = false;

        if (iOnBtnClickCallWithCustomObj == null)
        {
            iOnBtnClickCallWithCustomObj += OnBtnClickEmpty;
        }

        // The LongPressEvent is reused if it is already there, so binding twice does not stack a
        // second component. Its start and close callbacks are replaced with this instance's
        // handlers.
        if (gameObject.GetComponent<LongPressEvent>() == null)
        {
            gameObject.AddComponent<LongPressEvent>().SetLongPress_CallWithCustomObj(iCustomObj, OnLongPressStart, OnLongPressClose);
        }
        else
        {
            gameObject.GetComponent<LongPressEvent>().SetLongPress_CallWithCustomObj(iCustomObj, OnLongPressStart, OnLongPressClose);
        }
    }

    /// <summary>
    /// This binding is text-only. The custom object 1 is a placeholder, and iStartTime replaces the
    /// press delay; the default 0 opens the tip as soon as the press is detected.
    /// </summary>
    public void SetData_ForTextTipOnly(string iStr, float iStartTime = 0f)
    {
        m_TextTipStr = iStr;
        m_type = eObjType.textOnly;
        LongPressEvent _longPressEvet = this.gameObject.GetorAddComponent<LongPressEvent>();
        _longPressEvet.SetLongPress_CallWithCustomObj(1, OnLongPressStart, OnLongPressClose);
        _longPressEvet.const_longPressDelay = iStartTime;
    }

    /// <summary>
    /// Here the skill object is given directly, so the skill case uses it as is and does not look
    /// it up by id.
    /// </summary>
    public void SetData<T>(Skill iSkill, int sid, T iCustomObj, System.Action<bool, T> iOnBtnClickCallWithCustomObj = null, UnityEngine.GameObject iIcon = null)
    {
        if (iIcon == null)
        {
            this.m_icon = this.gameObject;
        }
        else
        {
            this.m_icon = this.transform.parent.parent.gameObject;
        }

        m_skill = iSkill;
        // m_Id holds the skill's id so that the warning logs in the skill case can report it.
        m_Id = iSkill.SkillData.skillID;
        m_Sid = sid;
        m_type = eObjType.skill;

        if (iOnBtnClickCallWithCustomObj == null)
        {
            iOnBtnClickCallWithCustomObj += OnBtnClickEmpty;
        }

        if (gameObject.GetComponent<LongPressEvent>() == null)
        {
            gameObject.AddComponent<LongPressEvent>().SetLongPress_CallWithCustomObj(iCustomObj, OnLongPressStart, OnLongPressClose);
        }
        else
        {
            gameObject.GetComponent<LongPressEvent>().SetLongPress_CallWithCustomObj(iCustomObj, OnLongPressStart, OnLongPressClose);
        }
    }

    /// <summary>
    /// This convenience overload passes 0 as the custom object and an empty handler.
    /// </summary>
    public void SetData(int iId, int sid, System.Action iOnBtnClickCallWithCustomObj = null, UnityEngine.GameObject iIcon = null)
    {
        SetData(iId, sid, 0, (bool bi, int ii) => { }, iIcon);
    }

    /// <summary>
    /// The given role is kept in m_OtherRoleMain, and the skill case then uses it rather than
    /// looking a role up by m_Sid. The sid is passed as -1.
    /// </summary>
    public void SetData(Skill iSkill, RoleMain iRoleMain, System.Action iOnBtnClickCallWithCustomObj = null, UnityEngine.GameObject iIcon = null)
    {
        m_OtherRoleMain = iRoleMain;

        SetData(iSkill, -1, iRoleMain, (bool bi, RoleMain ii) => { }, iIcon);
    }

    /// <summary>
    /// The id checks run in a fixed order and the first match wins. An id that would pass more than
    /// one check becomes the earliest kind: item, rolemain, gem, equip, costume, then skill.
    /// </summary>
    private eObjType ConvertIdToType(int i_id)
    {
        if (i_id.IsItem())
        {
            return eObjType.item;
        }
        else if (i_id.IsRoleMain())
        {
            return eObjType.rolemain;
        }
        else if (i_id.IsGem())
        {
            return eObjType.gem;
        }
        else if (i_id.IsEquip())
        {
            return eObjType.equip;
        }
        else if (i_id.IsCostumes())
        {
            return eObjType.costume;
        }
        else if (i_id.isSkills())
        {
            return eObjType.skill;
        }
        else
        {
            return eObjType.none;
        }
    }

    /// <summary>
    /// This only sets a flag. It changes the rolemain case from a text tip to the role library
    /// preview on the next long press.
    /// </summary>
    public void RoleIconLongPressEnterLibrary()
    {
        m_isEnterRoleLibrary = true;
    }

    public void SetEnterRoleLibrary(bool iIsEnterLibrary)
    {
        m_isEnterRoleLibrary = iIsEnterLibrary;
    }

    private void OnBtnClickEmpty<T>(bool bi, T iObj)
    {
        Debug.Log("Empty BtnClickEvent");
    }

    /// <summary>
    /// Each case builds the view for the kind that was bound. Most cases open a text tip through
    /// OpenTipUIView with a name, a status line and a description. Equipment and some items open a
    /// full preview panel instead.
    /// </summary>
    private void SelectedMethodById(eObjType iType)
    {
        #region 寻找iType对应的游戏对象
        switch (iType)
        {
            case eObjType.item:
                // m_Sid无意义
                m_item = Singleton<ItemModule>.Ins.GetItem(m_Id);
                int _amountOnSetting;
                // _amountOnSetting is filled through the out parameter and is passed on only in
                // the useType 6 fallback.
                string _itemDescription = RPSUtility.Logic.GetItemDescription(m_item, out _amountOnSetting);

                // An item with useType 5 is previewed as equipment and never reaches the plain
                // tip.
                if (m_item.ItemDataSetting.useType == 5)
                {
                    OpenReviewEquipUIView(m_item);
                    break;
                }

                // An item with useType 6 tries to open the preview of the role it maps to. If that
                // preview is not opened, the callback shows a tip whose name has the piece suffix,
                // with the owned amount.
                if (m_item.ItemDataSetting.useType == 6)
                {
                    OpenReviewRoleLibraryUIView(Singleton<RoleMainModule>.Ins.GetRoleByInfoID(RPSUtility.Convert.ToRoleInfo(m_item).roleID), () => {
                        string _itemNameStr = m_item.Name + Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.LongPressTip.piece);
                        string _amount = string.Format(TextAmount, m_item.amount);
                        OpenTipUIView(_itemNameStr, _amount, _itemDescription, _amountOnSetting);
                    });
                }

                else
                {
                    OpenTipUIView(m_item.ItemDataSetting.name, string.Format(TextAmount, m_item.amount), _itemDescription);
                }
                break;
            case eObjType.rolemain:
                // A temporary RoleMain is built from the id only to read its tip info. The owned
                // role is then looked up by that info's roleID and stays null if the role is not
                // owned.
                RoleMain m_generalrole = new RoleMain(m_Id);
                RoleInfoData _roleinfo = m_generalrole.RoleDataSetting.tipInfo;

                m_role = Singleton<RoleMainModule>.Ins.GetRoleByTipInfoMainID(_roleinfo.roleID);

                if (m_isEnterRoleLibrary)
                {
                    // The owned role is preferred so that the preview shows the player's copy.
                    // Without it the preview falls back to the generic role.
                    OpenReviewRoleLibraryUIView(m_role == null ? m_generalrole : m_role);
                }

                else
                {
                    string _Txt_roleHave;

                    // The ownership line is coloured red for "not owned" and yellow for "owned";
                    // the colour strings are used as format templates.
                    if (m_role == null)
                    {
                        _Txt_roleHave = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.Red), Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.LongPressTip.not_own));
                    }
                    else
                    {
                        _Txt_roleHave = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.LongPressTip.have_owned);
                        _Txt_roleHave = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.Yellow), _Txt_roleHave);
                    }

                    // A missing role description shows the literal text NULL.
                    string _textRolesDes = _roleinfo.roleTip == null ? "NULL" : _roleinfo.roleTip;
                    string _textRoleName = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.TipPurple), _roleinfo.name);
                    OpenTipUIView(_textRoleName, _Txt_roleHave, _textRolesDes);
                }
                break;
            // Gem ids match a case that does nothing, so a long press on a gem shows no tip.
            case eObjType.gem:
                break;
            case eObjType.equip:
                OpenReviewEquipUIView(Singleton<EquipModule>.Ins.GetEquipByPreview(m_Id, m_Sid));
                break;
            case eObjType.costume:
                m_cos = Singleton<CostumeModule>.Ins.GetCostume(m_Id);
                string _cosTxt;
                // A costume that is owned or in use counts as unlocked. In the description slot
                // the tip shows the unlock condition rather than a description.
                if (m_cos.costumeState == eCostumeState.have || m_cos.costumeState == eCostumeState.used)
                {
                    _cosTxt = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.LongPressTip.unlock);
                }
                else
                {
                    _cosTxt = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.LongPressTip.locked);
                }
                OpenTipUIView(m_cos.CostumesDataSetting.name, _cosTxt, m_cos.CostumesDataSetting.unlockConditon);
                break;
            case eObjType.skill:

                // The role comes from the explicit RoleMain if one was given, otherwise from m_Sid
                // as a main id. The skill is then looked up among normal skills first and awake
                // skills second, but only if no skill object was bound directly.
                RoleMain _skill_role = null;
                if (m_OtherRoleMain != null)
                {
                    _skill_role = m_OtherRoleMain;
                }
                else
                {
                    _skill_role = Singleton<RoleMainModule>.Ins.GetRoleByMainID(m_Sid);
                }

                if (_skill_role != null)
                {
                    if (m_skill == null)
                    {
                        m_skill = _skill_role.GetSkillByID(m_Id);
                    }

                    if (m_skill == null)
                    {
                        m_skill = _skill_role.GetAwakeSkillByID(m_Id);
                    }
                }

                // With no skill found, only a warning is logged and no tip opens. The message
                // names the role by info id or by m_Sid, depending on where the role came from.
                if (m_skill == null)
                {
                    if (m_OtherRoleMain != null)
                    {
                        Debug.LogWarning("角色[" + m_OtherRoleMain.RoleDataSetting.info.roleID + "]不存在技能[" + m_Id + "]");
                    }
                    else
                    {
                        Debug.LogWarning("角色[" + m_Sid + "]不存在技能[" + m_Id + "]");
                    }
                }
                else
                {
                    string _sName = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.TipBlue), m_skill.SkillData.skillName);
                    string _sTxt;

                    string _des = m_skill.SkillData.N_Get_SkillDes(m_skill, _skill_role, true);

                    // For an awake skill, the description is rebuilt from the role's awakeSub
                    // skill when that skill exists. The name and level still come from the awake
                    // skill.
                    if (m_skill.SkillType == SkillEnum.eSkillType.awake)
                    {
                        Skill awakeSub = _skill_role.GetSkill(SkillEnum.eSkillType.awakeSub);

                        if (awakeSub != null)
                        {
                            _des = m_skill.SkillData.N_Get_SkillDes(awakeSub, _skill_role, true);
                        }
                    }

                    // If the skill needs a higher quality than the role has, a red unlock
                    // requirement is shown instead of the level. The requirement is shown plus
                    // one, so a required quality of 2 is displayed as 3.
                    if (m_skill.ReqRoleQuality > _skill_role.RoleDataSetting.quality)
                    {
                        _sTxt = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.CharacterGrowth.open_quality), m_skill.ReqRoleQuality + 1);
                        _sTxt = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.Red), _sTxt);
                    }
                    else
                    {
                        _sTxt = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.lv_text), m_skill.Level);
                        _sTxt = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.Yellow), _sTxt);
                    }

                    Debug.Log(_des);

                    OpenTipUIView(_sName, _sTxt, _des);
                }
                break;
            case eObjType.textOnly:
                OpenTextOnlyTip_UIView(m_TextTipStr);
                break;
            default:
                Debug.LogWarning(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.LongPressTip.error_id));
                break;
        }
        #endregion 寻找iType对应的游戏对象
    }

    /// <summary>
    /// 打开Tip界面
    /// </summary>
    private void OpenTipUIView(string iname, string iownnum, string iTipText, int mixnum = 0)
    {
        // The tip is created off the UI stack and returned in the callback. If the press was
        // released first, isCloseUp is set: the tip is destroyed at once and the flag is reset,
        // ready for the next press. Otherwise the tip is stored in m_TipView so that
        // OnLongPressClose can destroy it later.
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_MainUI_LongPress_Tip_Item>("Global_MainUI_LongPress_Tip", (Global_MainUI_LongPress_Tip_Item iTipUI) =>
        {
            if (isCloseUp)
            {
                GameObject.Destroy(iTipUI.gameObject);
                isCloseUp = false;
            }
            else
            {
                m_TipView = iTipUI;
                iTipUI.SetData(iname, iownnum, iTipText,this.gameObject);
            }
        });
    }

    private void OpenTextOnlyTip_UIView(string iContent)
    {
        // This follows the same pending-close handling as OpenTipUIView, but creates a text-only
        // tip.
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_MainUI_LongPress_Tip_Text>("Global_MainUI_LongPress_Tip", (Global_MainUI_LongPress_Tip_Text iTipUI) =>
        {
            if (isCloseUp)
            {
                GameObject.Destroy(iTipUI.gameObject);
                isCloseUp = false;
            }
            else
            {
                m_TipView = iTipUI;
                iTipUI.SetDataForTextOnlyTip(iContent, this.gameObject);
            }
        });
    }

    private void OpenClickTipUIView(string name, int iLv, List<PropertyType> ipropeities, string iTipText)
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_MainUI_Click_Tip>("ClickTip", (Global_MainUI_Click_Tip iTipUI) =>
        {
            iTipUI.SetData(name, iLv, ipropeities, iTipText,m_icon);
        });
    }

    /// <summary>
    /// The role preview is pushed on the stack only when the stack check for an open role tip or
    /// battle result view returns false. The loading overlay stays on until the creation callback
    /// has filled the panel. When the preview is not opened, the fallback callback, if given, runs
    /// instead.
    /// </summary>
    private void OpenReviewRoleLibraryUIView(RoleMain iReviewRole, System.Action iDontEnterLibraryCallBack = null)
    {
        if (!Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Global_MainUI_LongPress_Tip_Role), typeof(BattleResult_UIView)))
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_LongPress_Tip_Role>("Role1_HeroTip", (Global_MainUI_LongPress_Tip_Role iRoleIllustrationUI) =>
            {
                iRoleIllustrationUI.LongPressReviewRole(iReviewRole);
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
        else if (iDontEnterLibraryCallBack != null)
        {
            iDontEnterLibraryCallBack();
        }
    }

    private void OpenReviewEquipUIView(Equip iTargetEquip)
    {
        CreateEquipUIView((Global_MainUI_LongPress_Tip_Equip iEqIllustrationUI) =>
        {
            iEqIllustrationUI.LongPressReview(iTargetEquip);
        });
    }

    private void OpenReviewEquipUIView(Item iTargetItem)
    {
        CreateEquipUIView((Global_MainUI_LongPress_Tip_Equip iEqIllustrationUI) =>
        {
            iEqIllustrationUI.LongPressReview(iTargetItem);
        });
    }

    /// <summary>
    /// This shows the loading overlay, pushes the equipment preview on the stack, and turns the
    /// overlay off only after the caller's action has filled the panel.
    /// </summary>
    private void CreateEquipUIView(System.Action<Global_MainUI_LongPress_Tip_Equip> iCallbackAction)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_LongPress_Tip_Equip>("ClickTip", (Global_MainUI_LongPress_Tip_Equip iEqIllustrationUI) =>
        {
            iCallbackAction(iEqIllustrationUI);
            Singleton<LoadingViewModule>.Ins.Loading(false);
        });
    }

    /// <summary>
    /// Any tip still open from an earlier press is destroyed before the new view is chosen, so at
    /// most one tip is tracked in m_TipView.
    /// </summary>
    private void OnLongPressStart<T>(bool bi, T iObj)
    {
        //关闭Tip
        if (m_TipView != null)
        {
            GameObject.Destroy(this.m_TipView.gameObject);
            this.m_TipView = null;
        }

        SelectedMethodById(m_type);
    }

    /// <summary>
    /// If the tip has not been created yet, the close is recorded in isCloseUp for the creation
    /// callback to handle. Otherwise the tip is destroyed and the reference is cleared.
    /// </summary>
    private void OnLongPressClose<T>(bool bi, T iObj)
    {
        if (m_TipView == null)
        {
            isCloseUp = true;
        }
        else if (m_TipView != null)
        {
            GameObject.Destroy(this.m_TipView.gameObject);
            this.m_TipView = null;
        }
    }
    #endregion method
}
