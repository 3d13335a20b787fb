/*
 * Holds one executed-action record for a rule action: its status, start and end times, names, and
 * counts of the data handled. GetQuery selects from whatever __TableName returns, so the table
 * name is set in one place.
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
    public class ExecuteAction : NBaseInfo, IInfo
    {
        #region Constructors

        public ExecuteAction() : base()
        {
        }

        #endregion

        #region Properties


        public string ExecutedActionId { get; set; }

        public long RuleActionId { get; set; }

        public int ExecuteStatusId { get; set; }

        /// <summary>
        /// Being a non-nullable DateTime, an unset value reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string ExecuteActionName { get; set; }
        public string ActionName { get; set; }
        public long ReminderCount { get; set; }
        public long DataCount { get; set; }
        public long FilterDataCount { get; set; }
        public string RuleActionName { get; set; }
        public long TotalRecords { get; set; }
        public string RefGuId { get; set; }

        #endregion

        #region IInfo

        public override string __TableName
        {
            get { return "ellanoautomation_executedactions"; }
        }

        public new enum Property
        {
            ExecutedActionId,
            RuleActionId,            
            ExecuteStatusId,
            ExecuteActionName,
            ActionName,
            StartDate,
            EndDate,
            FilterDataCount
        }

        public override Select GetQuery()
        {
            return new Select(__TableName);
        }
        /// <summary>
        /// Declared with new, this hides the base member rather than overriding it. A caller
        /// holding an NBaseInfo reference gets the base ordering, while calls through this type get
        /// rows with the earliest start date first.
        /// </summary>
        public new SortList GetDefaultSort()
        {
            var sorts = new SortList();
            sorts.Add(new Sort("startdate", SortOrder.Asc));
            return sorts;
        }
        #endregion
    }
}
