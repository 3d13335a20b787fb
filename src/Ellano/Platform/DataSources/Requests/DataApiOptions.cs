/*
 * Option bags for data API calls. DataApiOptions bundles read options, write options and type
 * information. Get_ApiOptions adds a query string and two date ranges. Set_ApiOptions carries a
 * single dynamic record or a list of them. DeleteApiOptions names a row by id, key column, table
 * and data type.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataApiOptions : BaseRequest
    {
        public Get_ApiOptions Get_Options { get; set; }
        public Set_ApiOptions Set_Options { get; set; }
        public object DataTypes { get; set; }
        public Dictionary<string, object> AliasNames { get; set; }
        public List<Type> ParamTypes { get; set; }
        public List<object> RequestParameters { get; set; }
        public bool IsAsync { get; set; }
    }

    public class Get_ApiOptions : ApiOptions
    {
        public string QueryString { get; set; }
        /// <summary>
        /// These DateTime values are not nullable, so an unset date is DateTime.MinValue, not null.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public DateTime CompareFromDate { get; set; }
        public DateTime CompareToDate { get; set; }
    }

    public class Set_ApiOptions : ApiOptions
    {
        /// <summary>
        /// Data holds one dynamic record and ListData holds many; both are null unless set.
        /// </summary>
        public ExpandoObject Data { get; set; } 
        public List<ExpandoObject> ListData { get; set; }
    }
    public class DeleteApiOptions : BaseRequest
    {
        /// <summary>
        /// Typed as object, so the key can hold any value type.
        /// </summary>
        public object Id { get; set; }
        public string PkColumn { get; set; }
        public string TableName { get; set; }
        public string DataType { get; set; }
    }
}
