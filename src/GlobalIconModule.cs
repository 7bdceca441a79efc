/*
 * Each public getter goes through CreateIcon. CreateIcon asks UIPrefabCreatorModule for the prefab
 * by asset ID, gets or adds the icon component, and passes it to the matching init call together
 * with the caller's callback. The icon then reports back through that callback with its data and
 * itself.
 */
using System;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 共用圖示模塊：建立道具、裝備、角色、時裝、玩家、技能的圖示(各自的 Prefab 加上對應的圖示元件)，
/// 圖示的圖片與外框都讀取完成後，以 (資料, 圖示) 呼叫 iCallBack。
/// </summary>
public class GlobalIconModule : DataModuleBase
{
	/// <summary>
	/// Asset IDs of the icon prefabs handed to CreateSubUI.
	/// </summary>
	public const string const_ItemIconAssetID = "ItemIcon";
	public const string const_EquipIconAssetID = "EquipIcon";
	public const string const_RoleMainIconAssetID = "RoleMainIcon";
	public const string const_CostumeIconAssetID = "CostumeIcon";
	public const string const_PlayerIconAssetID = "PlayerIcon";
	public const string const_SkillIconAssetID = "SkillIcon";

	/// <summary>
	/// iInit gets null when no object was created. Whether the callback runs at all in that case is
	/// decided by iIsNullObjExcuteCallBack, which is forwarded to CreateSubUI.
	/// </summary>
	void CreateIcon<T>(string iAssetID, Action<T> iInit, bool iIsNullObjExcuteCallBack = false) where T : Component
	{
		Singleton<UIPrefabCreatorModule>.Ins.CreateSubUI(iAssetID, (GameObject iIconGO) =>
		{
			iInit(iIconGO == null ? null : iIconGO.GetorAddComponent<T>());
		}, iIsNullObjExcuteCallBack);
	}

	public void GetItemIcon(Item iItem, Action<Item, ItemIcon> iCallBack)
	{
		CreateIcon<ItemIcon>(const_ItemIconAssetID, iIcon => iIcon.InitItemIcon(iItem, iCallBack));
	}

	public void GetEquipIcon(Equip iEquip, Action<Equip, EquipIcon> iCallBack)
	{
		CreateIcon<EquipIcon>(const_EquipIconAssetID, iIcon => iIcon.InitEquipIcon(iEquip, iCallBack));
	}

	/// <param name="iIsOwnedRole">false：角色不是玩家擁有的(獎勵、預覽)</param>
	/// <param name="isGetTrans">true：以獲得(轉換)後的樣式顯示</param>
	public void GetRoleMainIcon(RoleMain iRoleMain, Action<RoleMain, RoleMainIcon> iCallBack, bool iIsOwnedRole = true, bool isGetTrans = false)
	{
		CreateIcon<RoleMainIcon>(const_RoleMainIconAssetID, iIcon => iIcon.InitRoleMainIcon(iRoleMain, iCallBack, iIsOwnedRole, isGetTrans));
	}

	public void GetCostumeIcon(Costume iCostume, Action<Costume, CostumeIcon> iCallBack)
	{
		CreateIcon<CostumeIcon>(const_CostumeIconAssetID, iIcon => iIcon.InitCostumeIcon(iCostume, iCallBack));
	}

	public void GetPlayerIcon(IconClass iIconClass, PlayerIcon.ePlayerIconType iePlayerIconType, Action<IconClass, PlayerIcon> iCallBack)
	{
		CreateIcon<PlayerIcon>(const_PlayerIconAssetID, iIcon => iIcon.InitPlayerIcon(iIconClass, iePlayerIconType, iCallBack));
	}

	/// <param name="iIsNullObjExcuteCallBack">true：圖示建立不出來時也呼叫 iCallBack(技能, null)</param>
	public void GetSkillIcon(Skill iSkill, RoleMain iRoleMain, Action<Skill, SkillIcon> iCallBack, bool iIsNullObjExcuteCallBack = false)
	{
		// With the flag set and no icon created, the callback still gets the skill with null, so
		// the caller can go on. Otherwise InitSkillIcon also receives the role.
		CreateIcon<SkillIcon>(const_SkillIconAssetID, iIcon =>
		{
			if (iIcon == null) { iCallBack(iSkill, null); }
			else { iIcon.InitSkillIcon(iSkill, iRoleMain, iCallBack); }
		}, iIsNullObjExcuteCallBack);
	}
}
