/*
 * Maps one stored data API definition: the method it calls, eight parameter-name slots, request
 * and mapping JSON, static filter, and logging and async flags. GetQuery reads each definition
 * from ellanodatasources_dataapis and left-joins its method provider, so the same row also carries
 * the provider's request JSON, system name, full method name, parameter types and async flag.
 * GetDefaultSort orders the list by API name. The Property enum names a subset of the fields.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.DataSources.Infos
{
    [Serializable]
    public class DataApi : BaseInfo, IInfo
    {
        public long DataApiId { get; set; }
        public string UniqueId { get; set; }
        public string ApiName { get; set; }
        public string PackageName { get; set; }
        public string AppName { get; set; }

        public string ModuleName { get; set; }
        public string MethodName { get; set; }
        public string IdValue { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// GetQuery matches this against ellanodatasources_methodproviders.methodproviderid. A zero
        /// or unmatched id still returns the API row, but its provider columns are null and IsAsync
        /// reads false.
        /// </summary>
        public long MethodProviderId { get; set; }
        public string FromUrl { get; set; }
        public long InstalledAppId { get; set; }
        /// <summary>
        /// The definition has exactly eight fixed slots for parameter names, ParamName1 to
        /// ParamName8, and GetQuery reads each one from its own column.
        /// </summary>
        public string ParamName1 { get; set; }
        public string ParamName2 { get; set; }
        public string ParamName3 { get; set; }
        public string ParamName4 { get; set; }
        public string ParamName5 { get; set; }
        public string ParamName6 { get; set; }
        public string ParamName7 { get; set; }
        public string ParamName8 { get; set; }
        public string MappingJson { get; set; }
        public int RequestTypeId { get; set; }
        public int ExecutionTypeId { get; set; }
        /// <summary>
        /// MethodFullName, ParamTypes, RequestJson, SystemName, MethodProviderUniqueId and IsAsync
        /// come from the joined provider row, not from the API's own table.
        /// </summary>
        public string MethodFullName { get; set; }
        public string ParamTypes { get; set; }
        public string RequestJson { get; set; }
        public string SystemName { get; set; }
        public string StaticFilter { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>
        /// No column of GetQuery supplies ReportName, FormName, ReportUniqueId, FormUniqueId or
        /// ServiceTypeId, so a row read through it does not fill them.
        /// </summary>
        public string ReportName { get; set; }
        public string FormName { get; set; }
        public bool HasIdValue { get; set; }
        public int ApiTypeId { get; set; }
        public string ReportUniqueId { get; set; }
        public string FormUniqueId { get; set; }
        public string MethodProviderUniqueId { get; set; }
        public int ServiceTypeId { get; set; }
        public bool EnableLog { get; set; }
        public bool IsAsync { get; set; }

        public enum Property
        {
            DataApiId
            , ApiName
            , PackageName
            , AppName
            , ModuleName
            , MethodName
            , UniqueId
            , RequestTypeId
            , InstalledAppId

            , ParamName1
            , ParamName2
            , ParamName3
            , ParamName4
            , ParamName5
            , ParamName6
            , ParamName7
            , ParamName8
            , AppTitle
            , ReportName
            , FormName
            , HasIdvalue
            , MethodProviderId
            , IsDefault
        }

        public string __TableName
        {
            get
            {
                return "info_ellanodatasources_dataapis";
            }
        }

        public override Select GetQuery()
        {
            // Columns are qualified by alias because both tables have uniqueid and methodname. The
            // provider's copies are renamed, b.uniqueid to methodprovideruniqueid and b.methodname
            // to methodfullname, so they do not clash with a.uniqueid and a.methodname.
            string[] columns = new[] { "a.dataapiid",
                "a.uniqueid",
                "a.apiname",
                "a.packagename",
                "a.appname",
                "a.modulename",
                "a.methodname",
                "a.idvalue",
                "a.methodproviderid",
                "a.fromurl",
                "a.description",
                "a.installedappid",
                "a.paramname1",
                "a.paramname2",
                "a.paramname3",
                "a.paramname4",
                "a.paramname5",
                "a.paramname6",
                "a.paramname7",
                "a.paramname8",
                "a.mappingjson",
                "a.executiontypeid",
                "a.requesttypeid",
                "a.versionguid",
                "a.staticfilter",
                "a.isdefault",
                "a.createddate",
                "a.createdby",
                "a.hasidvalue",
                "a.apitypeid",
                "a.enablelog",
                "a.lastupdateddate",
                "a.lastupdatedby",
                "a.statusid"
                , "b.requestjson", "b.systemname", "b.uniqueid AS methodprovideruniqueid", "b.methodname AS methodfullname",
                "b.paramtypes"
                , "COALESCE(b.isasync,false) as isasync"
            };
            // The left outer join keeps API rows whose methodproviderid matches no provider. For
            // those rows every b column is null, which is why isasync is wrapped in COALESCE to
            // read as false.
            Select query = new Select("ellanodatasources_dataapis a")
                .Columns(columns)
                  .LeftOuterJoin("ellanodatasources_methodproviders b", Exp.EqColumns("a.methodproviderid", "b.methodproviderid"));
            return query;
        }


        /// <summary>
        /// Sorts by apiname ascending, so definitions list alphabetically by API name.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("apiname", SortOrder.Ascending));
            return sortList;
        }
    }
}
