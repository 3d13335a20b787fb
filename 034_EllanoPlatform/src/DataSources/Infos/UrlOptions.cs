using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using System.Collections.Generic;
namespace Ellano.Platform.DataSources.Infos
{

    public class UrlOptions : NBaseInfo, IInfo
    {

        public override string __TableName
        {
            get
            {
                // Table name used by GetQuery; it must match the stored table or every query built
                // from this type fails.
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
        /// Builds a bare select on the table with no columns or filters added here.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            var qry = new Ellano.Data.Sql.Select(this.__TableName);
            return qry;
        }
        /// <summary>
        /// Default order is ascending by the createddate column, so records come back oldest first.
        /// </summary>
        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Ellano.Data.Sorting.Sort("createddate", Ellano.Data.Enums.SortOrder.Ascending));
            return sortList;
        }
        /// <summary>
        /// The new modifier hides the base Property enum; UrlOptionId, IdValue and Parameters are
        /// not listed here.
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
