/*
 * Represents a stored URL template in ellanodatasources_urloptions that ties a package, app,
 * module and method, plus named parameters and an optional id, to a data API. CheckUrl tests a
 * request URL against the template segment by segment. GetQuery and GetDefaultSort give the data
 * layer a plain select on the table, ordered by createddate.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using System.Collections.Generic;
using System.Linq;
namespace Ellano.Platform.DataSources.Infos
{

    public class UrlOptions : NBaseInfo, IInfo
    {

        public override string __TableName
        {
            get
            {
                return "ellanodatasources_urloptions";
            }
        }
        public string UrlOptionId { get; set; }
        public string PackageName { get; set; }
        public string AppName { get; set; }
        public string ModuleName { get; set; }
        public string MethodName { get; set; }
        public string IdValue { get; set; }

        public IDictionary<string, object> Parameters { get; set; }
        public int RequestTypeId { get; set; }
        public bool HasIdValue { get; set; }
        public long DataApiId { get; set; }

        #region  Param Properties
        public string ParamName1 { get; set; }
        public string ParamName2 { get; set; }
        public string ParamName3 { get; set; }
        public string ParamName4 { get; set; }
        public string ParamName5 { get; set; }
        public string ParamName6 { get; set; }
        public string ParamName7 { get; set; }
        public string ParamName8 { get; set; }

        #endregion


        /// <summary>
        /// True when the request URL is a call of this tenant's template: after "v4/" it names the
        /// same package, app, module and method, then this template's parameter names in order
        /// (each followed by its value) and, with HasIdValue, one id value. Values are not compared.
        /// </summary>
        public bool CheckUrl(string requestUrl, long tenantId)
        {
            // A record of another tenant, or an empty URL, never matches.
            if (TenantId != tenantId || string.IsNullOrEmpty(requestUrl)) return false;
            // An absolute URL is reduced to its path, so host and query are ignored; any other
            // string is split exactly as given.
            var path = (Uri.TryCreate(requestUrl, UriKind.Absolute, out var uri) ? uri.AbsolutePath : requestUrl).Trim('/').Split('/').ToList();
            // FindIndex gives -1 when no segment is v4, and Skip(0) then keeps the whole path, so
            // matching starts at the path's first segment.
            var v4 = path.FindIndex(s => s.Equals("v4", StringComparison.OrdinalIgnoreCase));
            var segments = path.Skip(v4 + 1).ToList();
            var names = new[] { PackageName, AppName, ModuleName, MethodName };
            if (segments.Count < names.Length) return false;
            for (int i = 0; i < names.Length; i++)
                if (!string.Equals(segments[i], names[i], StringComparison.OrdinalIgnoreCase)) return false;
            var rest = segments.Skip(names.Length).ToList();
            // With HasIdValue set, the last segment is taken as the id and dropped before the name
            // and value pairs are counted.
            if (HasIdValue)
            {
                if (rest.Count == 0) return false;
                rest.RemoveAt(rest.Count - 1);
            }
            // Parameter names come from the Parameters keys, not from ParamName1 to ParamName8; a
            // null Parameters counts as no parameters.
            var keys = Parameters == null ? new List<string>() : Parameters.Keys.ToList();
            // Example: with keys region and size and HasIdValue set, the URL
            // .../v4/p/a/m/get/region/north/size/10/42 leaves rest as region,north,size,10 once 42
            // is removed. Four equals 2*2, and rest[0] and rest[2] match the keys, so the method
            // returns true.
            if (rest.Count != keys.Count * 2) return false;
            for (int i = 0; i < keys.Count; i++)
                if (!string.Equals(rest[2 * i], keys[i], StringComparison.OrdinalIgnoreCase)) return false;
            return true;
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select(this.__TableName);
        }
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Ellano.Data.Sorting.Sort("createddate", Ellano.Data.Enums.SortOrder.Ascending));
            return sortList;
        }
        /// <summary>
        /// UrlOptionId, IdValue and Parameters have no entry here.
        /// </summary>
        public new enum Property
        {
            PackageName,
            AppName,
            ModuleName,
            MethodName,
            RequestTypeId,
            HasIdValue,
            ParamName1,
            ParamName2,
            ParamName3,
            ParamName4,
            ParamName5,
            ParamName6,
            ParamName7,
            ParamName8,
            DataApiId


        }
    }
}
