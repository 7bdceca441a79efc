/*
 * Wraps a skill's configuration record together with its level, required role quality and type,
 * and builds one SkillEffect per configured effect entry. Both constructors store the record and
 * then call CommandCreadSkill, which sets level, quality and type before SetSkillEffectData,
 * because each effect is created with the level. The effect array is built only once, so setting
 * Level afterwards leaves existing effects at their old level. Upgrade cost, SP cost and the
 * display name are read from the record and the SettingsModule singleton.
 */
using UnityEngine;

public class Skill
{
	private SkillData_Catch m_skillExcelData = null;

	/// <summary>
	/// 效果列表的快取
	/// </summary>
	private SkillEffect[] skillEffect = null;

	/// <summary>
	/// 技能小學堂原檔為StaticSkill
	/// </summary>
	public Skill(SkillData iSkillData, int iSkillLevel, sbyte iSkillRequired_RoleQuality, SkillEnum.eSkillType iSkillType)
	{
		// Raw SkillData is wrapped here; the other constructor takes an already wrapped record as
		// is.
		m_skillExcelData = new SkillData_Catch(iSkillData);
		CommandCreadSkill(iSkillLevel, iSkillRequired_RoleQuality, iSkillType);
	}

	/// <summary>
	/// 技能小學堂原檔為StaticSkill
	/// </summary>
	public Skill(SkillData_Catch iSkillData, int iSkillLevel, sbyte iSkillRequired_RoleQuality, SkillEnum.eSkillType iSkillType)
	{
		m_skillExcelData = iSkillData;
		CommandCreadSkill(iSkillLevel, iSkillRequired_RoleQuality, iSkillType);
	}

	/// <summary>
	/// 此技能要求的人物星數
	/// </summary>
	public sbyte ReqRoleQuality { get; private set; }

	/// <summary>
	/// 主動技升級花費(普攻禁止使用)
	/// </summary>
	public int skillUpgradeCost
	{
		get
		{
			// Level 0 is treated as a normal attack, which has no upgrade row, so a fixed
			// 999999999 is returned instead of a lookup.
			if (m_skillLevel == 0)
			{
				Debug.LogError("普攻 無升級技能的cost可查詢(skillUpgradeCost)");
				return 999999999;
			}

			// The cost row is keyed by the current level, and its cost array is indexed by the
			// integer value of SkillType, so a row must exist for that level and the array must be
			// long enough for every type used.
			return Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SkillUpgradeCostData>(ExcelEnum.SkillUpgradeCostData.skillNowLv, m_skillLevel).skillUpgradeCost[(int)SkillType];
		}
	}

	private int m_skillLevel;
	/// <summary>
	/// 技能等級
	/// </summary>
	public int Level
	{
		get { return m_skillLevel; }
		set { m_skillLevel = value; }
	}

	/// <summary>
	/// 技能的類型
	/// </summary>
	public SkillEnum.eSkillType SkillType { get; private set; }

	/// <summary>
	/// 原始設定檔
	/// </summary>
	public SkillData_Catch SkillData
	{
		get
		{
			if (m_skillExcelData == null)
			{
				Debug.LogError("SkillData物件的欄位SkillDataSetting是null");
			}
			return m_skillExcelData;
		}
	}

	private void CommandCreadSkill(int iSkillLevel, sbyte iSkillRequired_RoleQuality, SkillEnum.eSkillType iSkillType)
	{
		m_skillLevel = iSkillLevel;
		ReqRoleQuality = iSkillRequired_RoleQuality;
		SkillType = iSkillType;
		SetSkillEffectData();
	}

	private void SetSkillEffectData()
	{
		if (m_skillExcelData == null)
		{
			return;
		}

		// The null check makes this a one-time build per instance; a clone gets its own array.
		if (skillEffect == null)
		{
			skillEffect = new SkillEffect[m_skillExcelData.skillEffects.Length];

			for (int i = 0; i < m_skillExcelData.skillEffects.Length; i++)
			{
				skillEffect[i] = new SkillEffect(m_skillExcelData.skillEffects[i], m_skillLevel);
				if (skillEffect[i] == null)
				{
					Debug.LogError("Skill物件的欄位SkillEffectDataSetting[" + i + "]是null,  effectID = " + m_skillExcelData.skillEffects[i]);
				}
			}
		}
	}

	public SkillEffect[] GetSkillEffectData()
	{
		return skillEffect;
	}

	public int GetSkillSpCost()
	{
		return SkillData.GetSkillSpCost();
	}

	/// <summary>
	/// 技能名稱顯示用
	/// </summary>
	public string GetSkillNameWithType()
	{
		// The "{0}" placeholder stays at the end while a colored type tag is prepended, e.g.
		// active gives tag + "{0}", then the final Format fills in the skill name; unlisted types
		// yield the bare name.
		string resultSTr = "{0}";
		switch (SkillType)
		{
			case SkillEnum.eSkillType.active:
				resultSTr = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.Active),
					Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.CharacterGrowth.skilltag_active)
					) + resultSTr;
				break;
			case SkillEnum.eSkillType.loop:
				resultSTr = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.Loop),
					Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.CharacterGrowth.skilltag_loop)
					) + resultSTr;
				break;
			case SkillEnum.eSkillType.passive1:
			case SkillEnum.eSkillType.passive2:
				resultSTr = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.Passive),
					Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.CharacterGrowth.skilltag_passive)
					) + resultSTr;
				break;
			case SkillEnum.eSkillType.awake:
				resultSTr = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.TextColor.Awake),
					Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.CharacterGrowth.skilltag_awake)
					) + resultSTr;
				break;
		}
		return string.Format(resultSTr, SkillData.skillName);
	}

	/// <summary>
	/// 是不是同一種類型的技能
	/// </summary>
	private bool IsSameType(SkillEnum.eSkillType ieSkillType)
	{
		return SkillType == ieSkillType;
	}

	/// <summary>
	/// 是不是技能特化
	/// </summary>
	public bool IsAwakeType()
	{
		return IsSameType(SkillEnum.eSkillType.awake);
	}

	/// <summary>
	/// 是不是被動技能
	/// </summary>
	public bool IsPassiveType()
	{
		return IsSameType(SkillEnum.eSkillType.passive1) ||
			IsSameType(SkillEnum.eSkillType.passive2);
	}

	public Skill ToClone()
	{
		// The same SkillData_Catch reference is passed on, and effects are rebuilt at the current
		// Level.
		Skill skill = new Skill(SkillData, Level, ReqRoleQuality, SkillType);
		return skill;
	}

	public bool IsSpecialSkill()
	{
		// Only a positive skillSpecialSetting counts as special; zero or negative does not.
		return SkillData.defSkillData.skillSpecialSetting > 0;
	}
}
