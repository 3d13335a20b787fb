/*
 * Stores one import log entry: the process it belongs to, a numeric log type, the error message
 * and stack trace, and when the import ran. GetQuery reads from the importlogs table.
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
    public class ImportLog : NBaseInfo, IInfo
    {
        #region Properties
        public string _id { get; set; }

        public string LogId { get; set; }
	    public string ProcessId { get; set; }
	    public int LogType { get; set; }

        public string ErrorMessage { get; set; }
        public string StackTrace { get; set; }
	    public DateTime ImportDate { get; set; }

        #endregion

        #region IInfo

        public override string __TableName
        {
            get { return "ellanoautomation_importlogs"; }
        }
        public new enum Property
        {
            LogType,
        }
        public override Select GetQuery()
        {
            return new Select(__TableName);
        }
        /// <summary>
        /// Puts the oldest entries first by createddate, a column with no property here. Because of
        /// the new modifier, base-typed callers get the base sort instead.
        /// </summary>
        public new SortList GetDefaultSort()
        {
            var sorts = new SortList();
            sorts.Add(new Sort("createddate", SortOrder.Asc));
            return sorts;
        }
        #endregion
    }
}
