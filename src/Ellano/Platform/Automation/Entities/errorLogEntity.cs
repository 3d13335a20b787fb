/*
 * Maps one ellanoautomation_errorlogs row that stores a captured error, keyed by the string column
 * ErrorLogId. AuditId has the same string type as AuditEntity's key, and EventLogId has the same
 * long type as EventLogEntity's.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    [AuditAttribute(false)]
    internal class ErrorLogEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }
        public string ErrorLogId { get; set; }
        /// <summary>
        /// ErrorObject is the only property typed object. The other error details are strings named
        /// after System.Exception members, so values such as InnerException, Data and TargetSite
        /// are held only as text.
        /// </summary>
        public object ErrorObject { get; set; }
        public string ErrorMessage { get; set; }
        public string StackTrace { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public string InnerException { get; set; }
        public string Data { get; set; }
        public string TargetSite { get; set; }
        public string HelpLink { get; set; }
        public DateTime CreatedDate { get; set; }
        public string Identity { get; set; }
        public string AuditId { get; set; }
        public long EventLogId { get; set; }

        public string __TableName
        {
            get { return "ellanoautomation_errorlogs"; }
        }

        public string __PkColumn
        {
            get { return "ErrorLogId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
