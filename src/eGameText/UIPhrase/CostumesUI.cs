/*
 * Costume UI constants numbered implicitly from zero; equipment, the last of sixteen, is 15.
 */
namespace eGameText.UIPhrase
{
	public enum CostumesUI
	{
		costume,
		costume_heros,
		nocostume,
		wardrobe,
		gain_hero_unlock,
		quality_up_unlock,
		condition_for_costume,
		costume_all_list,
		filter,
		sale,
		new_tip,
		condition_not_finished,
		take_off,
		have_then_add_ability,
		purchase,
		equipment
	}
}
