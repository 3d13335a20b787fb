/*
 * Holds the widget keys for the detail views of each DevOrgs entity, built with UniqueType.Widget.
 * Their names carry a Details suffix, so they do not reuse the DevOrgs, ModuleTypes and Modules
 * strings found in the other key classes.
 */
using Ellano.Platform.Keys;
namespace Ellano.Platform.DevOrgs.Resources {	
	public class Widgets {
		public static UniqueKey DevOrgDetails= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Widget,"DevOrgDetails");/*Unique key for DevOrgDetails*/
		public static UniqueKey ModuleTypeDetails= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Widget,"ModuleTypeDetails");/*Unique key for ModuleTypeDetails*/
		public static UniqueKey ModuleDetails= new UniqueKey(KeyParameters.Company,KeyParameters.ModuleType,KeyParameters.Module,KeyParameters.App,UniqueType.Widget,"ModuleDetails");/*Unique key for ModuleDetails*/
	}
}    
