namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for Experiment; a key is "eGameText.UIPhrase.Experiment.member" lowercased.
	/// </summary>
	public enum Experiment
	{
		DAILYACTIVITY,
		ExperimentProgress,
		LEVEL_UP_OPEN,
		PERCENTAGE,
		READY,
		SECTIONPROGRESS,
		SYSTEM_IS_CLOSE,
		TODAYCOMPLETE,
	}
}
