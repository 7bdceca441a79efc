namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for GetMaterial; a key is "eGameText.UIPhrase.GetMaterial.member" lowercased.
	/// </summary>
	public enum GetMaterial
	{
		GETMATERIAL,
		GOGET,
		HAVECOUNT,
		HAVEGETCOUNT,
		RESET,
		SPECIAL_WAY,
		SWEEP_ONE,
		SWEEP_TEN,
		UNLOCK,
	}
}
