/*
 * Maps one data API definition row of ellanodatasources_dataapis, keyed by a long DataApiId, with
 * its package, app, module and method names, up to eight parameter names, request and API type
 * ids, mapping JSON and static filter. UniqueId is text. The names in UniqueNameConstants are the
 * SchemaConstants, DSSchemaConstants and ApiMethods values joined with underscores: for example,
 * ellano, platform, dataapis and getapilogitems give ellano_platform_dataapis_getapilogitems.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class DataApiEntity : BaseEntity, IEntity<long>
    {
        #region Entity Properties

        public long __Id { get; set; }
        public string ApiName { get; set; }
        public int ApiTypeId { get; set; }
        public string AppName { get; set; }
        public string Description { get; set; }
        public bool EnableLog { get; set; }
        public int ExecutionTypeId { get; set; }
        public string FromUrl { get; set; }
        public bool HasIdValue { get; set; }
        public string IdValue { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsDefault { get; set; }
        public string MappingJson { get; set; }
        public string MethodName { get; set; }
        public long MethodProviderId { get; set; }
        public string ModuleName { get; set; }
        public string PackageName { get; set; }
        /// <summary>
        /// Parameter names are fixed columns ParamName1 to ParamName8, so a ninth parameter would
        /// need a new column.
        /// </summary>
        public string ParamName1 { get; set; }
        public string ParamName2 { get; set; }
        public string ParamName3 { get; set; }
        public string ParamName4 { get; set; }
        public string ParamName5 { get; set; }
        public string ParamName6 { get; set; }
        public string ParamName7 { get; set; }
        public string ParamName8 { get; set; }
        public int RequestTypeId { get; set; }
        public string StaticFilter { get; set; }
        public string UniqueId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_dataapis"; }
        }

        public string __PkColumn
        {
            get { return "DataApiId"; }
        }

        #endregion
    }
}
