/*
 * Defines the action keys for the DevOrg, ModuleType and Module screens, five per entity: delete,
 * edit, create, permission and notifications. Every key is built from the same four KeyParameters
 * values plus UniqueType.Action, so only the final name string tells them apart. Each string
 * matches its field name exactly, including the lower-case create ones.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.DevOrgs.Resources {
	public static class AppConfigurations {
		/// <summary>
		/// These keys are built once, when AppConfigurations is first touched. KeyParameters fields
		/// are plain static fields, so changing them afterwards does not alter keys already built
		/// here.
		/// </summary>
		public static UniqueKey DeleteDevOrg=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"DeleteDevOrg"); 
		public static UniqueKey EditDevOrg=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"EditDevOrg"); 
		public static UniqueKey createDevOrg=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"createDevOrg"); 
		public static UniqueKey DevOrgPermission = new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"DevOrgPermission"); 
		public static UniqueKey DevOrgNotifications = new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"DevOrgNotifications"); 
		
		/// <summary>
		/// Module type keys follow the same pattern. Their name strings must stay distinct from the
		/// DevOrg and Module ones, since all five parts before them are identical.
		/// </summary>
		public static UniqueKey DeleteModuleType=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"DeleteModuleType"); 
		public static UniqueKey EditModuleType=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"EditModuleType"); 
		public static UniqueKey createModuleType=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"createModuleType"); 
		public static UniqueKey ModuleTypePermission = new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"ModuleTypePermission"); 
		public static UniqueKey ModuleTypeNotifications = new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"ModuleTypeNotifications"); 

		/// <summary>
		/// Module action keys, built like the groups above. Two fields given the same string would
		/// produce keys with identical parts.
		/// </summary>
		public static UniqueKey DeleteModule=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"DeleteModule"); 
		public static UniqueKey EditModule=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"EditModule"); 
		public static UniqueKey createModule=new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"createModule"); 
		public static UniqueKey ModulePermission = new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"ModulePermission"); 
		public static UniqueKey ModuleNotifications = new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Action,"ModuleNotifications"); 
	}
}
