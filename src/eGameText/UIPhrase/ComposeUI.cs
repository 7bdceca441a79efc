/*
 * Compose UI constants take implicit values from zero, so inserting one shifts every later value.
 */
namespace eGameText.UIPhrase
{
	public enum ComposeUI
	{
		general,
		rare,
		equip,
		RoleTransfer,
		Imporve,
		compose_info,
		compose_resource,
		compose_count,
		compose,
		tip_selected_equip,
		tip_need_get,
		tip_dont_choose_resource,
		tip_resource_not_enough
	}
}
