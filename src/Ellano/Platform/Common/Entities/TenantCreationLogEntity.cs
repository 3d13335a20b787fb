/*
 * Records one tenant-creation run, with its request, start and end times, status and message, in
 * ellanologs_tenantcreation.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    [Audit(false)]
    internal class TenantCreationLogEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }
        public string LogId { get; set; }
        public string TenantName { get; set; }
        public string RequestObject { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Status { get; set; }
        public string TotalTime { get; set; }
        public string Message { get; set; }
        public int LogStatusId { get; set; }

        public string __PkColumn => "LogId";

        public string __TableName => "ellanologs_tenantcreation";
    }
}
