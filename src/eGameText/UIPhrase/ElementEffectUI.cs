/*
 * Element effect constants: tutorial is 0, fire through dark are 1 to 6, none is 7.
 */
namespace eGameText.UIPhrase
{
	public enum ElementEffectUI
	{
		tutorial,
		fire,
		water,
		earth,
		wind,
		holy,
		dark,
		none,
		element_buff_nerf
	}
}
