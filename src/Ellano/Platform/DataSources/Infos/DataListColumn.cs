/*
 * Maps one column of a data list: its name, alias, data type, primary-key flag and static filter
 * control type, together with the document property and document type it comes from. __TableName
 * names the view vw_ellanodatasources_datalistcolumninfo, while GetQuery reads nine columns
 * straight from ellanodatasources_datalistcolumns without a join. GetDefaultSort orders columns by
 * id.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using System;

namespace Ellano.Platform.DataSources.Infos
{
    /// <summary>
    /// DynamicQuery in DynamicListInfos.cs holds an array of this type, so a change here also
    /// changes the shape of that structure.
    /// </summary>
    [Serializable]
    public class DataListColumn : BaseInfo, IInfo
    {
        public long DataListColumnId { get; set; }
        public long DataListId { get; set; }
        /// <summary>
        /// DocPropertyId, DocTypeId, DocPropertyName, DocTypeTableName and DocTableAliasName are
        /// not among the columns GetQuery selects, so a row read through it does not fill them.
        /// </summary>
        public long DocPropertyId { get; set; }
        public long DocTypeId { get; set; }
        public string DocPropertyName { get; set; }
        public string DocTypeTableName { get; set; }
        public string DocTableAliasName { get; set; }
        public string ColumnName { get; set; }
        public string AliasName { get; set; }
        public int DataTypeId { get; set; }
        public bool IsPrimaryKey { get; set; }
        public long InstalledAppId { get; set; }
        public int StaticFilterControlTypeId { get; set; }

        public enum Property
        {
            DataListColumnId
            , DataListId
            , ColumnName
            , AliasName
            , IsPrimaryKey
        }

        public string __TableName
        {
            get
            {
                return "vw_ellanodatasources_datalistcolumninfo";
            }
        }

        public override Select GetQuery()
        {
            string[] columns = new[] {  "ellanodatasources_datalistcolumns.datalistcolumnid",
                "ellanodatasources_datalistcolumns.datalistid",
                "ellanodatasources_datalistcolumns.columnname",
                "ellanodatasources_datalistcolumns.aliasname",
                "ellanodatasources_datalistcolumns.datatypeid",
                "ellanodatasources_datalistcolumns.isprimarykey",
                "ellanodatasources_datalistcolumns.versionguid",
                "ellanodatasources_datalistcolumns.installedappid",
                "ellanodatasources_datalistcolumns.staticfiltercontroltypeid"
            };
            Select query = new Select("ellanodatasources_datalistcolumns")
             .Columns(columns);
            return query;
        }


        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("DataListColumnId", SortOrder.Ascending));
            return sortList;
        }
    }
}
