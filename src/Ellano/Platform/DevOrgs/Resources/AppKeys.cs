/*
 * Holds the menu keys for the three DevOrgs screens. The same names recur in Apps, DataLists and
 * Reports, so UniqueType.Menu is the only part that separates these keys from those.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.DevOrgs.Resources {
	public class AppKeys {
		public static UniqueKey DevOrgs= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Menu,"DevOrgs"); 
		public static UniqueKey ModuleTypes= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Menu,"ModuleTypes"); 
		public static UniqueKey Modules= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Menu,"Modules"); 
	}
}
