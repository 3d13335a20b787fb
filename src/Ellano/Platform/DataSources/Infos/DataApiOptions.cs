/*
 * Carries the settings used when a data API runs: get and set options, the target method's full
 * name, parameter types as runtime Type objects, constructor and request parameters, tenant,
 * request and API type, and logging and async flags. Several members are dynamic, so their shape
 * is known only at run time. Unlike the table records, it has no query or table name.
 */
using Ellano.Platform.DataSources.Requests;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Ellano.Platform.DataSources.Infos
{
    public class DataApiOptions
    {
        public Get_ApiOptions Get_Options { get; set; }
        public Set_ApiOptions Set_Options { get; set; }
        public string MethodFullName { get; set; }
        public dynamic DataTypes { get; set; }
        public Dictionary<string, dynamic> AliasNames { get; set; }
        public List<Type> ParamTypes { get; set; }
        public dynamic Constructor { get; set; } 
        public List<dynamic> RequestParameters { get; set; }
        public long DataApiId { get; set; }
        public int RequestTypeId { get; set; }
        public long TenantId { get; set; }
        public bool EnableLog { get; set; }
        public string ApiName { get; set; }
        public int ApiTypeId { get; set; }
        public bool IsAsync { get; set; }
    }
}
