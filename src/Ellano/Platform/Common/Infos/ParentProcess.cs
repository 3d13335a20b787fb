/*
 * Records a tracked process in ellanocommon_parentprocess: its id, name, start and end times,
 * status, the tenant it refers to, and a message. Unlike the other infos here it derives from
 * NBaseInfo, so __TableName is declared as an override of that base.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    public class ParentProcess : NBaseInfo, IInfo
    {
        
        public enum Property
        {
            /// <summary>
            /// Numbering starts at 1: ProcessId is 1, StartDate 2, EndDate 3, ProcessName 4 and
            /// RefTenantId 5. No entry has the value 0.
            /// </summary>
            ProcessId=1,
            StartDate,
            EndDate,   
            ProcessName,
            RefTenantId,
        }
        /// <summary>
        /// ProcessId is a string, not a numeric id like the keys of the other infos.
        /// </summary>
        public string ProcessId
        {
            set;
            get;
        }
        public DateTime StartDate
        {
            set;
            get;
        }
        public DateTime EndDate
        {
            set;
            get;
        }
        public int ProcessStatusId
        {
            set;
            get;
        }
        public string ProcessName
        {
            set;
            get;
        }
        public long RefTenantId
        {
            set;
            get;
        }
        public string TenantName
        {
            set;
            get;
        }
        public string Message
        {
            set;
            get;
        }
        public string ProcessStatus
        {
            set;
            get;
        }
        public override string __TableName => "ellanocommon_parentprocess";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_parentprocess");
        }
        public SortList GetDefaultSort(){
            var sl=new SortList();
            sl.Add(new Sort("startdate", SortOrder.Ascending));
            return sl;
        }
    }
}
