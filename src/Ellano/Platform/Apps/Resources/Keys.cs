/*
 * Names the fixed UniqueKey identifiers for the Apps module, one static field per key. The keys
 * are grouped into static classes by kind: menus, data lists, reports, forms and widgets. Every
 * key is built from the shared values in KeyParameters, then a UniqueType, then the field's own
 * name taken with nameof. Several names appear in more than one class, and those keys differ only
 * in the UniqueType passed. Because nameof is used, renaming a field also changes the last part of
 * its key.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Resources
{
    /// <summary>
    /// Holds the common parts of every key below and is internal to its assembly. The fields are
    /// public, static and writable. Each key receives these values when its own class is
    /// initialized, so a later assignment here does not change keys that are already built.
    /// </summary>
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.Core;
        public static string Module = "Apps";
        public static string App = "App";
    }
    /// <summary>
    /// Holds two keys. Its AppStore uses UniqueType.Xtantial, while Apps.AppStore uses
    /// UniqueType.Menu.
    /// </summary>
    public static class AppKeys
    {
         /// <summary>
         /// Takes the same arguments as Apps.AppBuilder.
         /// </summary>
         public static UniqueKey AppBuilder = new UniqueKey(
             KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, Keys.UniqueType.Menu, 
nameof(AppBuilder));
         public static UniqueKey AppStore = new UniqueKey(
             KeyParameters.Company,
                KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, Keys.UniqueType.Xtantial,
            nameof(AppStore));
    }

    /// <summary>
    /// Holds the menu keys for the module.
    /// </summary>
    public static class Apps
    {
        public static UniqueKey AppBuilder = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Menu,
nameof(AppBuilder));	

         public static UniqueKey AppStore = new UniqueKey(
        KeyParameters.Company,
                KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, Keys.UniqueType.Menu,
            nameof(AppStore));
         /// <summary>
         /// Passes the literal "NotificationRule" where every other key in this file passes
         /// KeyParameters.App, so only this key's fourth part differs.
         /// </summary>
         public static UniqueKey TaskNotification = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, "NotificationRule", Keys.UniqueType.Menu,
nameof(TaskNotification));

    }
    /// <summary>
    /// Holds the data-list keys. Reports and Widgets reuse many of these names, with a different
    /// UniqueType.
    /// </summary>
    public static class DataLists
    {
        public static UniqueKey AppBuilder = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
nameof(AppBuilder));

        public static UniqueKey AppPermission = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
nameof(AppPermission));
        public static UniqueKey AppConfigurations = new UniqueKey(
KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
nameof(AppConfigurations));
        public static UniqueKey Stages = new UniqueKey(
                   KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
           nameof(Stages));
        public static UniqueKey AppStore = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
nameof(AppStore));
        public static UniqueKey DependentApps = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
nameof(DependentApps));
        public static UniqueKey AppStoreWidget = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
nameof(AppStoreWidget));

        /// <summary>
        /// For example, this key is built from ("Ellano", ModuleType.Core, "Apps", "App",
        /// UniqueType.DataList, "AppVersions").
        /// </summary>
        public static UniqueKey AppVersions = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType,
    KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
             nameof(AppVersions));

        /// <summary>
        /// This name has no counterpart in Reports or Widgets.
        /// </summary>
        public static UniqueKey InstalledAppsMenu = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType,
     KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
              nameof(InstalledAppsMenu));

        public static UniqueKey DataManipulationSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType,
       KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
                nameof(DataManipulationSettings));

        public static UniqueKey AppSyncSettings = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType,
       KeyParameters.Module, KeyParameters.App, UniqueType.DataList,
                nameof(AppSyncSettings));
    }

    /// <summary>
    /// Holds report keys that mirror the DataLists names except InstalledAppsMenu. Each one is
    /// passed UniqueType.Report in place of DataList.
    /// </summary>
    public static class Reports
    {
        public static UniqueKey AppBuilder = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
nameof(AppBuilder));

        public static UniqueKey DependentApps = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
nameof(DependentApps));

        public static UniqueKey AppPermission = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
nameof(AppPermission));

        public static UniqueKey AppConfigurations = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
nameof(AppConfigurations));

        public static UniqueKey DataManipulationSettings = new UniqueKey(
     KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
     nameof(DataManipulationSettings));

        public static UniqueKey AppSyncSettings = new UniqueKey(
     KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
     nameof(AppSyncSettings));


        public static UniqueKey Stages = new UniqueKey(
           KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
   nameof(Stages));

        public static UniqueKey AppStore = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
nameof(AppStore));

        public static UniqueKey AppStoreWidget = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report,
nameof(AppStoreWidget));

        public static UniqueKey AppVersions = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType,
KeyParameters.Module, KeyParameters.App, UniqueType.Report,
         nameof(AppVersions));
    }
    /// <summary>
    /// Holds the module's single form key.
    /// </summary>
    public static class Forms
    {
        public static UniqueKey CreateApp = new UniqueKey(
              KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form,
              nameof(CreateApp));
    }
    /// <summary>
    /// Holds the widget keys. AppDetails and ChildApps appear here and in no other class in this
    /// file.
    /// </summary>
    public static class Widgets
    {
        public static UniqueKey AppBuilder = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
nameof(AppBuilder));
        public static UniqueKey DependentApps = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
nameof(DependentApps));
        public static UniqueKey AppPermission = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
nameof(AppPermission));

        public static UniqueKey AppConfigurations = new UniqueKey(
KeyParameters.Company,KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
nameof(AppConfigurations));

        public static UniqueKey DataManipulationSettings = new UniqueKey(
     KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
     nameof(DataManipulationSettings));

        public static UniqueKey AppSyncSettings = new UniqueKey(
       KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
       nameof(AppSyncSettings));

        public static UniqueKey AppDetails = new UniqueKey(
     KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
     nameof(AppDetails));

        public static UniqueKey ChildApps = new UniqueKey(
     KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
     nameof(ChildApps));


        public static UniqueKey AppVersions = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType,
    KeyParameters.Module, KeyParameters.App, UniqueType.Widget,
             nameof(AppVersions));
    }
}
