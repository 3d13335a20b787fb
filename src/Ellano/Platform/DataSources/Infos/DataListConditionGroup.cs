/*
 * Maps a group of data list conditions, with a group id and a logical operator type, and holds the
 * conditions in that group. GetQuery reads the whole ellanodatasources_datalistconditiongroups
 * table, ordered by group id.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using System;
using System.Collections.Generic;

namespace Ellano.Platform.DataSources.Infos
{
    [Serializable]
    public class DataListConditionGroup : BaseInfo, IInfo
    {
        public long DataListConditionGroupId { get; set; }
        public long GroupId { get; set; }
        public int LogicalOperatorTypeId { get; set; }
        public string LogicalOperatorType { get; set; }
        public long DataListId { get; set; }
        /// <summary>
        /// A row read through GetQuery cannot supply this list. The matching DataListCondition rows
        /// are the ones that share this group's DataListConditionGroupId.
        /// </summary>
        public List<DataListCondition> Conditions { get; set; }

        public enum Property
        {
            DataListConditionId
            , DataListId
            , DataListConditionGroupId
            , ConditionType
        }

        public string __TableName
        {
            get
            {
                return "ellanodatasources_datalistconditiongroups";
            }
        }

        public override Select GetQuery()
        {
            return new Select("ellanodatasources_datalistconditiongroups");
        }
        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("datalistconditiongroupid", SortOrder.Ascending));
            return sortList;
        }
    }
}
