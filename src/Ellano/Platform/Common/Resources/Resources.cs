/*
 * Gathers fixed names for the Common module: key parameters giving company, module type, module
 * and app, and the table names. Callers refer to tables through these fields instead of repeating
 * literals.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Common.Resources
{
    static class KeyParameters
    {
        public static string Company = "Ellano";
        public static ModuleType ModuleType = ModuleType.Platform;
        public static string Module= "Common";
        public static string App = "Common";
    }
    /// <summary>
    /// Every table name here starts with EllanoCommon_, so a new table should keep that prefix to
    /// stay in line with the rest.
    /// </summary>
    public static class TableNames
    {
        public static string ConnectedTenants = "EllanoCommon_ConnectedTenants";
        public static string DeviceTypes = "EllanoCommon_DeviceTypes";
        public static string Settings = "EllanoCommon_Settings";
        public static string Signups = "EllanoCommon_Signups";
        public static string Tenants = "EllanoCommon_Tenants";
        public static string TenantSettings = "EllanoCommon_TenantSettings";
        public static string UserDevices = "EllanoCommon_UserDevices";
        public static string Users = "EllanoCommon_Users";
        public static string UserTenants = "EllanoCommon_UserTenants";
    }
}
