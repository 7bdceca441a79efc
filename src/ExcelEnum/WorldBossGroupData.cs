namespace ExcelEnum {

	/// <summary>
	/// Columns of the world boss group table, in the order of WorldBossGroupData's fields.
	/// </summary>
	public enum WorldBossGroupData {
		bossGroupID,
		bossID,
		restrainID,
		restrainDesc,
		special_EnemyType,
		dropItems,
		bossBuff,
		friendBuff,
		bannerName,
	}

}
