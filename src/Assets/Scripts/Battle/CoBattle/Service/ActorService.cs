/*
 * Builds a RoleMain from explicit role, star, level and skill values and attaches the given
 * equipment.
 */
using Assets.Scripts.Battle.CoBattle.Controller;
namespace Assets.Scripts.Battle.CoBattle.Service
{
	public class ActorService
	{
        public static RoleMain CreateRoleMain(int roleId, int star, int lv, int[] skilllv, Equip[] equip)
        {
            RoleMain roleMain = new RoleMain(
                                   RoleMain.GetDefault_Sid(), roleId, star, lv, skilllv,
                                   RoleMain.GetDefault_Elite());
            // The other arguments go to the constructor together with RoleMain's default sid and
            // elite values.
            roleMain.WearedEquips = equip;
            return roleMain;
        }
    }
}
