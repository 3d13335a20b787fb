/*
 * Maps one table used by a data list: its document type, the table behind it and the alias it
 * gets. GetQuery reads ellanodatasources_datalisttables and inner-joins ellanoforms_doctypes to
 * add the document type's table name, so a row with no matching document type is dropped.
 * __TableName names a view instead. Rows are sorted by id.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using System;

namespace Ellano.Platform.DataSources.Infos
{
    [Serializable]
    public class DataListTable : BaseInfo, IInfo
    {
        public long DataListTableId { get; set; }
        public long DataListId { get; set; }
        public long DocTypeId { get; set; }
        public string DocTypeTableName { get; set; }
        public string AliasName { get; set; }

        public enum Property
        {
            DataListTableId
            ,DataListId
            ,DocTypeId
            ,AliasName
        }

        public string __TableName
        {
            get
            {
                return "vw_ellanodatasources_datalisttablesinfo";
            }
        }

        public override Select GetQuery()
        {
            // doctypetablename fills DocTypeTableName. doctypename has no matching property in
            // this class.
            string[] columns = new[] { "ellanodatasources_datalisttables.datalisttableid", "ellanodatasources_datalisttables.doctypeid", "ellanodatasources_datalisttables.datalistid", "ellanoforms_doctypes.doctypename", "ellanodatasources_datalisttables.aliasname", "ellanoforms_doctypes.doctypetablename" };
        
            Select query = new Select("ellanodatasources_datalisttables").Columns(columns)
                .InnerJoin("ellanoforms_doctypes", Exp.EqColumns("ellanodatasources_datalisttables.doctypeid", "ellanoforms_doctypes.doctypeid"));
   
            return query;
        }
         

        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("DataListTableId", SortOrder.Ascending));
            return sortList;
        }
    }
}
