/*
 * Maps rows of ellanocommon_childprocess, each recording one process run with its parent process
 * id, tenant, status, message and start and end times. GetQuery builds a Select on the table named
 * by __TableName. GetDefaultSort orders rows by startdate ascending, so the earliest run comes
 * first.
 */
using System;

namespace Ellano.Platform.Common.Infos
{
    public class ChildProcess : Ellano.Platform.Data.NBaseInfo, Ellano.Platform.Data.IInfo
    {
        public string ProcessId { get; set; }
        public string ParentProcessId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int ProcessStatusId { get; set; }
        public string ProcessName { get; set; }
        public long RefTenantId { get; set; }
        public string TenantName { get; set; }
        public string Message { get; set; }

        public string ProcessStatus { get; set; }

        /// <summary>
        /// Property numbers seven columns from 1 to 7. TenantName, Message and ProcessStatus have
        /// no entry here.
        /// </summary>
        public enum Property
        {
            ProcessId = 1,
            ParentProcessId = 2,
            StartDate = 3,         
            EndDate = 4,
            ProcessStatusId = 5,
            ProcessName = 6,
            RefTenantId = 7            
        }
        #region IInfo Members

        public override string __TableName { get { return "ellanocommon_childprocess"; } }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select(__TableName);
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            Ellano.Data.Sorting.SortList sortList = new Ellano.Data.Sorting.SortList();
            // The sort column is written in lower case as "startdate", unlike the StartDate
            // property.
            sortList.Add(new Ellano.Data.Sorting.Sort("startdate", Ellano.Data.Enums.SortOrder.Ascending));
            return sortList;
        }
        #endregion
    }
}
