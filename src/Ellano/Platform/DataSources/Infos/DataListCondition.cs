/*
 * Maps one condition of a data list: the document property it tests, its relational operator and
 * condition type, the value compared, and the condition group it belongs to. GetQuery reads
 * ellanodatasources_datalistconditions and inner-joins the condition groups and document
 * properties tables, so each condition arrives with its property name. __TableName names a view
 * instead. Conditions are sorted by id.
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
    public class DataListCondition : BaseInfo, IInfo
    {
        public long DataListConditionId { get; set; }
        public long DocPropertyId { get; set; }
        public string DocPropertyName { get; set; }
        /// <summary>
        /// GetQuery selects only the ids of the operator and condition type.
        /// RelationalOperatorType, ConditionType, DataListId and DocPropertyId get no column from
        /// it.
        /// </summary>
        public int RelationalOperatorTypeId { get; set; }
        public string RelationalOperatorType { get; set; }
        public int ConditionTypeId { get; set; }
        public string ConditionType { get; set; }
        public long DataListId { get; set; }
        public long DataListConditionGroupId { get; set; }
        public string ConditionValue { get; set; }

        public enum Property
        {
            DataListConditionId
            ,DataListId
            ,DataListConditionGroupId
            ,ConditionType
        }

        public string __TableName
        {
            get
            {
                return "vw_ellanodatasources_conditionsinfo";
            }
        }

        public override Select GetQuery()
        {
            string[] columns = new[] {  "ellanodatasources_datalistconditions.datalistconditionid","congroup.datalistconditiongroupid",
            "ellanoforms_docproperties.docpropertyname",
            "ellanodatasources_datalistconditions.conditiontypeid",
            "ellanodatasources_datalistconditions.relationaloperatortypeid",
            "ellanodatasources_datalistconditions.conditionvalue" };
            // Both joins are inner, so a condition whose group or document property row is missing
            // is dropped from the result rather than returned with nulls. The group id is read
            // from the congroup alias, which the join makes equal to the condition's own column.
            Select query = new Select("ellanodatasources_datalistconditions").Columns(columns)
            .InnerJoin("ellanodatasources_datalistconditiongroups congroup", Exp.EqColumns("ellanodatasources_datalistconditions.datalistconditiongroupid", "congroup.datalistconditiongroupid"))
            .InnerJoin("ellanoforms_docproperties", Exp.EqColumns("ellanodatasources_datalistconditions.docpropertyid", "ellanoforms_docproperties.docpropertyid"));

               
            return query;
        }
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("DataListConditionId", SortOrder.Ascending));
            return sortList;
        }
    }
}
