using Ellano.Platform.Keys;

namespace Ellano.Platform.Portability.Resources
{
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.PlatformModules;
        public static string Module = "Portability";
        public static string App = "ImportExport";
    }

    public static class AppKeys
    {
        public static UniqueKey Portability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.AppKey, "Portability");
    }

    public static class Apps
    {
        public static UniqueKey Portability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Application, "Portability");
    }

    public static class RoleSettings
    {
        public static UniqueKey CreatePortability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Right, "CreatePortability");
        public static UniqueKey ViewPortability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Right, "ViewPortability");
        public static UniqueKey UpdatePortability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Right, "UpdatePortability");
        public static UniqueKey DeletePortability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Right, "DeletePortability");

        public static UniqueKey AdministratePortability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Right, "AdministratePortability");
        public static UniqueKey ViewImportExportReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Right, "ViewImportExportReport");
        public static UniqueKey UploadImportExport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Right, "UploadImportExport");
    }

    public class AppConfigurations
    {
        public static UniqueKey CreatePortability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "CreatePortability");
        public static UniqueKey UpdatePortability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UpdatePortability");

        public static UniqueKey PortabilityPermission = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "PortabilityPermission");
        public static UniqueKey PortabilitySeries = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "PortabilitySeries");
        public static UniqueKey PortabilityNotifications = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "PortabilityNotifications");
        public static UniqueKey PortabilityTemplates = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "PortabilityTemplates");
        public static UniqueKey RefreshPortabilityProviders = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "RefreshPortabilityProviders");

        public static UniqueKey UploadImportExport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "UploadImportExport");
        public static UniqueKey Export = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "Export");
        public static UniqueKey DownloadReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "DownloadReport");
        public static UniqueKey ImportAndExportAll = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Configuration, "ImportAndExportAll");
    }

    public static class Widgets
    {
        public static UniqueKey PortabilityImports = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "PortabilityImports");
        public static UniqueKey PortabilityList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "PortabilityList");
        public static UniqueKey ImportExportDefault = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "ImportExportDefault");
        public static UniqueKey DefaultReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Widget, "DefaultReport");
    }

    public static class DataLists
    {
        public static UniqueKey Portability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Portability");
        public static UniqueKey Imports = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "Imports");
        public static UniqueKey ImportExportList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ImportExportList");
        public static UniqueKey ImportExportDeFaultList = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ImportExportDeFaultList");
        public static UniqueKey ImportExportReport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.DataList, "ImportExportReport");
    }

    public static class Reports
    {
        public static UniqueKey Portability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "Portability");
        public static UniqueKey Imports = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Report, "Imports");

    }

    public class Forms
    {
        public static UniqueKey UploadImportExport = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "UploadImportExport");
        public static UniqueKey CreatePortability = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Form, "CreatePortability");
    }
}
