/*
 * Holds the report keys for DevOrgs, ModuleTypes and Modules, built with UniqueType.Report and the
 * shared KeyParameters parts. It is a static class, unlike AppKeys, Apps and DataLists, so it
 * cannot be instantiated.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.DevOrgs.Resources {
	public static class Reports {
		public static UniqueKey DevOrgs= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Report,"DevOrgs"); /*Report key for divorgs*/
		public static UniqueKey ModuleTypes= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Report,"ModuleTypes"); /*Report key for moduletypes*/
		public static UniqueKey Modules= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Report,"Modules"); /*Report key for modules*/
	}
}
