/*
 * Twenty members numbered 0 to 19 in declaration order.
 */
namespace ExcelEnum {

	public enum SkillEffectData {
		effectID,
		effectType,
		effectLv,
		chance,
		effectTargetTeam,
		effectTargetType,
		effectReference,
		effectValuePercent,
		effectValue,
		lvValue,
		effectTime,
		effectAttributes,
		eleAttributes,
		showWord,
		extraEffect,
		targetHasEffect,
		extraEffectCDTime,
		needRemoveEffect,
		/// <summary>
		/// vfxObjStr and vfxObjAnchor are the last two values, 18 and 19.
		/// </summary>
		vfxObjStr,
		vfxObjAnchor,
	}

}
