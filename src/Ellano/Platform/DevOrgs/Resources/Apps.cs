/*
 * Holds the portal keys for DevOrgs, ModuleTypes and Modules. They share the KeyParameters parts
 * and names used by AppKeys but are built with UniqueType.Portal instead of UniqueType.Menu.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.DevOrgs.Resources {
	public class Apps {
		public static UniqueKey DevOrgs= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Portal,"DevOrgs"); 
		public static UniqueKey ModuleTypes= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Portal,"ModuleTypes"); 
		public static UniqueKey Modules= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Portal,"Modules"); 
	}
}
