using System;
using Ellano.Platform.Data;
namespace Ellano.Platform.Comments.Entities
{
     /// <summary>
     /// One row per child run, stored in the ellanocommon_childprocess table and keyed by
     /// ProcessId. ParentProcessId ties the run to its parent row.
     /// </summary>
     public class ChildProcessEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }
        public string ProcessId { get; set; }

        public string ParentProcessId { get; set; }
        public string ProcessName { get; set; }

        /// <summary>
        /// StartDate and EndDate are non-nullable DateTime values, so a row with no end set holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }


        /// <summary>
        /// ProcessStatusId is stored next to the ProcessStatus text. Both should be written
        /// together so they stay in agreement.
        /// </summary>
        public int ProcessStatusId { get; set; }
        public long RefTenantId { get; set; }

        public string TenantName { get; set; }
        public string Message { get; set; }


        public string ProcessStatus { get; set; }
        public string __TableName => "ellanocommon_childprocess";

        public string __PkColumn => "ProcessId";
    }
}
