/*
 * Collects shared string constants for the Themes module. KeyParameters holds the company, module
 * type, module and app parts that Actions passes to each UniqueKey. Settings and RoleSettings hold
 * setting names for default roles and Lob operations.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Resources
{
	internal static class KeyParameters
	{	
		public static string Company = "Ellano";
		public static ModuleType ModuleType = ModuleType.Default;
		public static string Module = "Themes";
		public static string App = "Themes";
	}
	
	public static class Settings
	{
		public static string DefaultCustomerRole = "Ellano_Crm_DefaultCustomerRole";
		public static string DefaultVendorRole = "Ellano_Crm_DefaultVendorRole";
		public static string DefaultEmployRole = "Ellano_Crm_DefaultEmployRole";
	}
	
	public static class RoleSettings
	{
		
		public static string CreateLob = "Ellano_Crm_CreateLob";
		public static string UpdateLob = "Ellano_Crm_UpdateLob";
		public static string DeleteLob = "Ellano_Crm_DeleteLob";
		public static string ViewLob = "Ellano_Crm_ViewLob";
		public static string AssignManagerForLob = "Ellano_Crm_AssignManagerForLob";
		
	}
}
