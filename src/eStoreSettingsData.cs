/// <summary>
/// Nine store kinds valued 0 to 8; MixStore is the default.
/// </summary>
public enum eStoreSettingsData
{
	MixStore,
	PvPStore,
	ActivityStore,
	DrawcardStore,
	ExperimentStore,
	WorldBossStore,
	WuDouStore,
	AllianceStore,
	YimoStore
}
