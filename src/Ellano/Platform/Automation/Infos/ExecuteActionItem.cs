/*
 * Records one item produced while running an executed action. It stores the parent's
 * ExecutedActionId, its status, times, counts, the response text and the row it ran against. The
 * table name feeds GetQuery, and GetDefaultSort orders items by start time.
 */
using System;
using Ellano.Platform.Data;

using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Core;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;

namespace Ellano.Platform.Automation.Infos
{
    public class ExecuteActionItem : NBaseInfo, IInfo
    {
        #region Constructors

        public ExecuteActionItem()
            : base()
        {
        }

        #endregion

        #region Properties


        public string ExecutedActionItmeId { get; set; }
        /// <summary>
        /// Has the same name and string type as ExecuteAction.ExecutedActionId, which relates an
        /// item to its run.
        /// </summary>
        public string ExecutedActionId { get; set; }
        public int ExecuteStatusId { get; set; }
        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue until assigned.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public long RuleActionId { get; set; }
        public string ActionName { get; set; }
        public long DataCount { get; set; }
        public long FilterDataCount { get; set; }
        public string ItemResponse { get; set; }
        public string ExecutedRow {get;set;}
	

        #region Reference properties
        public string RefGuId {get;set;}
        #endregion
        #endregion


        #region IInfo

        public override string __TableName
        {
            get { return "ellanoautomation_executedactionitems"; }
        }
        public new enum Property
        {
            ExecutedActionItmeId,
             ExecutedActionId,
            RuleActionId,
            ExecuteStatusId,            
            ActionName,
        }

        public override Select GetQuery()
        {
            return new Select(__TableName);
        }
        /// <summary>
        /// Hidden with new rather than overridden, so only a call through an ExecuteActionItem
        /// reference uses this ascending StartDate sort.
        /// </summary>
        public new SortList GetDefaultSort()
        {
            var sorts = new SortList();
            sorts.Add(new Sort("StartDate", SortOrder.Asc));
            return sorts;
        }
        #endregion
    }
}
