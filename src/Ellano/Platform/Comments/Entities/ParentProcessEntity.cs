using System;
using Ellano.Platform.Data;
namespace Ellano.Platform.Comments.Entities
{
     /// <summary>
     /// One row per top-level run, stored in the ellanocommon_parentprocess table and keyed by
     /// ProcessId. Child runs point back here through their ParentProcessId.
     /// </summary>
     public class ParentProcessEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }
         public string ProcessId { get; set; }
        public string ProcessName { get; set; }

        /// <summary>
        /// Non-nullable dates: a run that has not finished reads DateTime.MinValue as its EndDate.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }


        public int ProcessStatusId { get; set; }
        public long RefTenantId { get; set; }

        public string TenantName { get; set; }
        public string Message { get; set; }


        public string ProcessStatus { get; set; }
        public string __TableName => "ellanocommon_parentprocess";

        public string __PkColumn => "ProcessId";
    }
}
