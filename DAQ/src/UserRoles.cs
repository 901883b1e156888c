/*
 * Declares a callback type that receives the new FendaRel.UserRoles value.
 */
namespace DAQ
{
	internal delegate void UserRoleChangedDelegate(FendaRel.UserRoles newUserRole);
}
