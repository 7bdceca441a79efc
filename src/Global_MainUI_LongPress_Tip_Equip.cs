/*
 * Builds the long-press preview panel for a piece of equipment or for an item that is a piece of
 * one. Awake finds the child objects by name into an array indexed by eMain and attaches the click
 * handlers and sub-UI components. One of the LongPressReview overloads then stores the equipment
 * and shows or hides the piece section, and OnSettingEquipInfo fills in the name, description,
 * property rows, fate role, ownership and passive skill text. Clicking the empty screen, the close
 * button or Esc destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Global_MainUI_LongPress_Tip_Equip : MainUIBase
{
	#region enum
	/// <summary>
	/// The order of these values must match the order of the names passed to GetGOs in Awake,
	/// because Layout indexes the array by each value's integer.
	/// </summary>
	enum eMain {
        Root_EquipOrPieceIcon,
        Root_RoleIcon, 
        RootIcon_EquipAttribute,
		Root_GridLayout,
		Group_PiecesInfo,
		Group_RoleIcon,
		Elmt_Ability, 
		Click_EmptyScreen,
		Click_OnClose,
		Txt_EqName,
		Txt_PiecesType,
		Txt_Amount_OwnPieces,
		Txt_Info_Piece,
		Txt_Description,
		Txt_Title_RoleIcon,
		Txt_EquipState,
		Txt_OwnEquip,
		Txt_Tip, 
		Txt_Skill
	}
	#endregion enum


	#region overrideMethod
	public override void OnCreateUISend (params object[] iObject){}
	public override void OnDirectlyCloseThisUI (){}
	/// <summary>
	/// Escape, the close button and the background click all end here, and each one destroys this
	/// panel.
	/// </summary>
	public override void OnEscKeyCalled (){DesrtoyUIView_MySelf();}
	public override void OnUIMessage(params object[] iObject){}
	public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject){}
	#endregion overrideMethod
	
	GameObject[] m_layout_Main;
	LayoutElmtCtrler<PropertyType> m_propertyCtrler;
	Equip m_reviewEquip;
	Item m_pieceOfEquipItem;
	
	GameObject Layout(eMain ieMain){return m_layout_Main[(int)ieMain];}

	EquipModule EqModule { get { return Singleton<EquipModule>.Ins; } }
	RoleMainModule RoleModule { get { return Singleton<RoleMainModule>.Ins; } }

	#region MonoBehaviorMethod
	void Awake () 
	{
		m_layout_Main = GetGOs(
				"TargetIcon_Root" , 
				"HeroIcon_Root",
                "IconRoot_attackType",
				"contentCopy_GridLayout" ,
				"Group_FragmentInfo" ,
				"Hero" ,
				"ability_copy", 
				"Click_img" ,
				"Btn_close",
				"Equip_name" , 
				"Fragment" , 
				"Fragment_num" ,
				"Fragment_info" ,
				"Txt_Description" ,
				"Title_Text" ,
				"Txt_EquipState" ,
				"Txt_OwnEquip" ,
				"Txt_Tip" , 
				"Txt_Skill"
	     );

		// The controller fills the grid from the ability template, one element for each property,
		// and calls OnElementUpdate_EquipAbility to fill each element.
		m_propertyCtrler = new LayoutElmtCtrler<PropertyType>(Layout(eMain.Root_GridLayout) , Layout(eMain.Elmt_Ability) , OnElementUpdate_EquipAbility);

		// The template gets its Element_Ability component here, in Awake, so that elements created
		// from it can find that component in OnElementUpdate_EquipAbility.
		Layout(eMain.Elmt_Ability).AddComponent<Element_Ability>();
		Layout(eMain.Click_EmptyScreen).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Back;
		Layout(eMain.Root_RoleIcon).AddComponent<CacheRoleIcon_SubUI>();
		Layout(eMain.RootIcon_EquipAttribute).AddComponent<SimpleIcon>();

		Layout(eMain.Click_OnClose).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Back;

		// The tip text object is hidden in Awake.
		Layout(eMain.Txt_Tip).SetActive(false);
	}

	void Start () 
	{
		//文本描述
		Layout (eMain.Txt_PiecesType).SetText(eGameText.UIPhrase.TextColor.NormalArea, GetGameText(eGameText.UIPhrase.LongPressTip.piece)); 
		Layout (eMain.Txt_Title_RoleIcon).SetText(eGameText.UIPhrase.LongPressTip.fate_role);
		Layout (eMain.Txt_EquipState).SetText(eGameText.UIPhrase.LongPressTip.not_hold);

		UIInitEnd();
	}
	#endregion MonoBehaviorMethod

	void OnClick_Back()
	{
		PlaySE("02_ClickBack");
		OnEscKeyCalled();
	}

	void OnElementUpdate_EquipAbility(GameObject iElmtGO , PropertyType iProperty)
	{
		iElmtGO.GetComponent<Element_Ability>().OnSettingAbility(iProperty);
	}

	/// <summary>
	/// This must run after m_reviewEquip is set, which both LongPressReview overloads do before
	/// calling it.
	/// </summary>
	void OnSettingEquipInfo() 
	{
		Layout(eMain.Txt_EqName).SetText(m_reviewEquip.Name_byQuality);
		Layout(eMain.Txt_Description).SetText(m_reviewEquip.Description);

		m_propertyCtrler.SetDateToElement(EqModule.GetEquipPropValues(m_reviewEquip));

        Layout(eMain.RootIcon_EquipAttribute).GetComponent<SimpleIcon>().SetIcon(m_reviewEquip.EquipDataSetting.GetAttributeIcon());

		List<RoleMain> lst_canFateRoles = EqModule.GetRoles_CanFateBy (m_reviewEquip);
		
		bool _isExistFateRole = lst_canFateRoles.Count > 0;
		
		// Only the first role that can be fated by this equipment is shown, even when the list has
		// several.
		RoleMain _FateRole_target = _isExistFateRole ? lst_canFateRoles[0] : null;
		
		// Ownership is checked only when a fate role exists; with no fate role it stays false.
		bool _isOwnRole = _isExistFateRole ? RoleModule.IsOwnedRolebyInfoID(_FateRole_target.RoleInfoID) : false;

        //装备或碎片
		if(m_pieceOfEquipItem!=null)
		{
            // The piece item's icon is shown when one was given, otherwise the equipment's icon.
            // Either icon is marked with whether a fate role exists.
            Layout(eMain.Root_EquipOrPieceIcon).AddComponent<CacheItemIcon_SubUI>().SetItem(m_pieceOfEquipItem, (ItemIcon iItemIcon) =>
            {
                iItemIcon.Set_FateStatus(_isExistFateRole);
            });
        }
		else
		{
            Layout(eMain.Root_EquipOrPieceIcon).AddComponent<CacheEquipIcon_SubUI>().SetEquip(m_reviewEquip, (EquipIcon iEquipIcon) =>
            {
                iEquipIcon.Set_FateStatus(_isExistFateRole);
            });
        }

		//角色
		Layout(eMain.Group_RoleIcon).SetActive(_isExistFateRole);
		
		if (_isExistFateRole)
		{
			Layout(eMain.Root_RoleIcon).GetComponent<CacheRoleIcon_SubUI>().SetRole(_FateRole_target , (RoleMainIcon iRoleIcon) => 
			{
				if (!_isOwnRole)
				{
					iRoleIcon.SetNotOwnRoleStatus();
				}
			});
			
			// The equipped notice is shown only when the fate role is owned and wears the
			// equipment's group equip.
			Layout (eMain.Txt_EquipState).SetActive(_isOwnRole && _FateRole_target.IsWearGroupEquip(m_reviewEquip.EquipDataSetting));
			if (Layout (eMain.Txt_EquipState).activeSelf)
            {
                Layout (eMain.Txt_EquipState).SetText(eGameText.UIPhrase.TextColor.Light,GetGameText(eGameText.UIPhrase.LongPressTip.have_been_equippied));
            }
		}
		
		//已经拥有
		eGameText.UIPhrase.TextColor _setTextColor = eGameText.UIPhrase.TextColor.TipWhite;
		string _textValue = GetGameText(eGameText.UIPhrase.LongPressTip.not_hold);
		
		// The ownership text defaults to "not held" in white and changes to "held" in the Wind
		// colour when the player owns the equipment.
		if (m_reviewEquip.IsOwned)
		{
			_setTextColor = eGameText.UIPhrase.TextColor.Wind;
			_textValue = GetGameText(eGameText.UIPhrase.LongPressTip.have_held);
		}
		
		Layout(eMain.Txt_OwnEquip).SetText(_setTextColor, _textValue);
		
		//装备被动技能描述
		Layout(eMain.Txt_Skill).SetActive(m_reviewEquip.IsExistPassiveSkill());
		if (m_reviewEquip.IsExistPassiveSkill())
			Layout(eMain.Txt_Skill).SetText(m_reviewEquip.ToSkillDes());
	}

	public void LongPressReview(Equip iReviewEquip)
	{
        m_reviewEquip = iReviewEquip;
		Layout(eMain.Group_PiecesInfo).SetActive(false);
		Layout(eMain.Txt_PiecesType).SetActive(false);
        OnSettingEquipInfo();
    }

	/// <summary>
	/// The equipment to preview is resolved from the piece item. The piece section then shows the
	/// owned amount and the amount given by GetAmountOnSetting for this item.
	/// </summary>
	public void LongPressReview(Item iPieceOfEquipItem)
	{
        m_pieceOfEquipItem = iPieceOfEquipItem;

		m_reviewEquip = Singleton<EquipModule>.Ins.GetEquipByPreview(iPieceOfEquipItem);
		Layout(eMain.Group_PiecesInfo).SetActive(true);
		Layout(eMain.Txt_PiecesType).SetActive(true);
		Layout(eMain.Txt_Amount_OwnPieces).SetText(eGameText.UIPhrase.LongPressTip.own_num , iPieceOfEquipItem.amount);
		Layout(eMain.Txt_Info_Piece).SetText(eGameText.UIPhrase.LongPressTip.format_can_compose_amount , RPSUtility.Logic.GetAmountOnSetting(iPieceOfEquipItem));
		OnSettingEquipInfo();
	}

	public class Element_Ability : SubUIBase
	{
		#region MonoBehaviorMethod
		GameObject m_abilityValue;
		void Awake()
		{
			m_abilityValue = GetGO("Txt_value");
		}
		#endregion MonoBehaviorMethod

		/// <summary>
		/// The element is activated when first used. Its value is formatted as a percentage or as a
		/// plain number depending on the property's IsPercentage flag.
		/// </summary>
		public void OnSettingAbility(PropertyType iProperty)
		{
			if (!gameObject.activeSelf) gameObject.SetActive(true);
			
			gameObject.SetText(iProperty.Name);
			m_abilityValue.SetText(iProperty.IsPercentage ? eGameText.UIPhrase.Global.percent_text : eGameText.UIPhrase.Global.num_text , iProperty.Value);
		}
	}
}
