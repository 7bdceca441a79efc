/*
 * Two congratulation constants, valued 0 and 1 by declaration order.
 */
namespace eGameText.UIPhrase
{
	public enum CongratulateUI
	{
		achievment,
		cost_diamond_to_upgrade_puppet
	}
}
