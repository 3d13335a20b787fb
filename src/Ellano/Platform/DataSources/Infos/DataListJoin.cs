/*
 * Maps one join inside a data list: the left and right document properties it links, their
 * document types, tables and aliases, and a join type id. GetQuery reads
 * ellanodatasources_datalistjoins and joins the document properties table twice, once for each
 * side, to bring in both property names. __TableName names a view instead. Joins are sorted by id.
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
    public class DataListJoin : BaseInfo, IInfo
    {
        public long DataListJoinId { get; set; }
        public long LeftDocPropertyId { get; set; }
        public string LeftDocPropertyName { get; set; }
        public long RightDocPropertyId { get; set; }
        public string RightDocPropertyName { get; set; }
        /// <summary>
        /// The document type names, table names and aliases on both sides have no column in
        /// GetQuery, so a row read through it leaves them unset.
        /// </summary>
        public string RightDocTypeName { get; set; }
        public string RightDocTableName { get; set; }
        public string LeftDocTypeName { get; set; }
        public string LeftDocTableName { get; set; }
        public long JoinTypeId { get; set; }
        public long DataListId { get; set; }
        public string LeftDocTableAliasName { get; set; }
        public string RightDocTableAliasName { get; set; }
        public enum Property
        {
            DataListJoinId
            ,LeftDataListColumnId
            ,RightDataListColumnId
            ,JoinTypeId
            ,DataListId
        }

        public string __TableName
        {
            get
            {
                return "vw_ellanodatasources_joinsinfo";
            }
        }

        public override Select GetQuery()
        {
            // Both property names come from the same column, docpropertyname. The aliases
            // leftdocpropertyname and rightdocpropertyname keep them apart in one row and match
            // the two name properties.
            string[] columns = new[] { "ellanodatasources_datalistjoins.datalistjoinid", "ellanodatasources_datalistjoins.leftdocpropertyid", "ellanodatasources_datalistjoins.rightdocpropertyid", "leftdocprop.docpropertyname AS leftdocpropertyname", "rightdocprop.docpropertyname AS rightdocpropertyname", "ellanodatasources_datalistjoins.jointypeid", "ellanodatasources_datalistjoins.datalistid" };
            // ellanoforms_docproperties is joined twice, under the aliases leftdocprop and
            // rightdocprop. Because each side is an inner join, a join whose left or right
            // property row does not exist is dropped.
            Select query = new Select("ellanodatasources_datalistjoins").Columns(columns)
                .InnerJoin("ellanoforms_docproperties leftdocprop", Exp.EqColumns("ellanodatasources_datalistjoins.leftdocpropertyid", "leftdocprop.docpropertyid"))
                .InnerJoin("ellanoforms_docproperties rightdocprop", Exp.EqColumns(" ellanodatasources_datalistjoins.rightdocpropertyid", " rightdocprop.docpropertyid"));
            
           
            return query;
        }
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("datalistjoinid", SortOrder.Ascending));
            return sortList;
        }
    }
}
