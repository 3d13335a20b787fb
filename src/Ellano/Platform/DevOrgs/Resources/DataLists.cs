/*
 * Holds the data-list keys for the three DevOrgs entities. Each is built from the shared
 * KeyParameters values with UniqueType.DataList, so it differs from the same-named keys in
 * AppKeys, Apps and Reports only by that type.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.DevOrgs.Resources {	
	public class DataLists {
		public static UniqueKey DevOrgs= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.DataList,"DevOrgs");/*Unique key for divorgs*/
		public static UniqueKey ModuleTypes= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.DataList,"ModuleTypes");/*Unique key for moduletypes*/
		public static UniqueKey Modules= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.DataList,"Modules");/*Unique key for modules*/
	}
}
