namespace Ellano.Platform.DataSources
{
    // The names the DataApiManager endpoint attributes use for the generic route
    // (apis/v4/{package}/{app}/{module}/{method}/{name}/{value}…) and the unique names of the
    // DataApi rows they give.
    internal static class SchemaConstants
    {
        public const string Ellano = "ellano";
        public const string Platform = "platform";
    }

    internal static class DSSchemaConstants
    {
        public const string DataApisModule = "dataapis";
    }

    internal static class ApiMethods
    {
        public const string GetDataApiLogItemsForFilter = "getdataapilogitemsforfilter";
        public const string GetApiLogItems = "getapilogitems";
    }

    internal static class UniqueNameConstants
    {
        public const string EllanoPlatformDataApisGetDataApiLogItemsForFilter = "ellano_platform_dataapis_getdataapilogitemsforfilter";
        public const string EllanoPlatformDataApisGetApiLogItems = "ellano_platform_dataapis_getapilogitems";
    }

    internal static class CommonConstants
    {
        public const string RefId = "refid";
    }

    internal static class DataConstants
    {
        public const string Page = "page";
        public const string Rows = "rows";
    }

    // The value of an integration's FileMode setting (SettingType.FileMode) for files that get a
    // time stamp in their name on each upload.
    internal enum FileMode
    {
        Overwrite = 1,
        Unique = 2
    }
}
