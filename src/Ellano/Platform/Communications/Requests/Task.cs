/*
 * Carries a task in a request: its content, who created, accepted and was assigned it, its status,
 * priority and stage, its dates, its parent task, and its approval and reject forms.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using System;
using System.Threading.Tasks;

namespace Ellano.Platform.Communications.Requests
{
    /// <summary>
    /// Inside this namespace the name Task refers to this class, not System.Threading.Tasks.Task,
    /// even though that namespace is imported above.
    /// </summary>
    public class Task : BaseRequest
    {
        #region Public Properties
        public long TaskId { get; set; }

        public long SeriesId { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string Code { get; set; }

        public long InstalledAppId { get; set; }

       
        public long FromUserId { get; set; }

        public long AcceptedBy { get; set; }

        /// <summary>
        /// The nullable dates can be null to mean unset, unlike StageUpdatedDate and AlertDate,
        /// which hold DateTime.MinValue when not set.
        /// </summary>
        public DateTime? AcceptedDate { get; set; }

        public DateTime? ClosedDate { get; set; }

        public int TaskStatusId { get; set; }

        public long RuleId { get; set; }

        /// <summary>
        /// ParentTaskId and ParentRefGuid link a task to its parent, by id and by reference guid.
        /// </summary>
        public long ParentTaskId { get; set; }

        public long RuleActionId { get; set; }

        public string RefId { get; set; }

        public string RefGuid { get; set; }

        /// <summary>
        /// AccessTypeId is an int here, next to the AccessType enum, while Mail keeps AccessTypeId
        /// as a long.
        /// </summary>
        public int AccessTypeId { get; set; }

        public long StageId { get; set; }

        public DateTime StageUpdatedDate { get; set; }

        public string Remarks { get; set; }

        public long AssignedTo { get; set; }

        public string ExecutedActionId { get; set; }

        public DateTime? StartDate { get; set; }

        public decimal Points { get; set; }

        public string Followers { get; set; }

        public string AlertTime { get; set; }

        public int PriorityId { get; set; }

        public bool IsSystemGenerated { get; set; }

        public string GroupName { get; set; }

        public AccessType AccessType { get; set; }

        public DateTime AlertDate { get; set; }

        public DateTime? ActualStartDate { get; set; }

        public DateTime? ActualEndDate { get; set; }

        /// <summary>
        /// Duration is a decimal here, while the call and call log requests keep Duration as a
        /// string.
        /// </summary>
        public decimal Duration { get; set; }

        public int TaskTypeId { get; set; }

        public string TaskType { get; set; }

        public DateTime? DueDate { get; set; }

        public bool IsReopened { get; set; }

        public long ApprovalFormId { get; set; }

        public long ApprovalFormPkId { get; set; }

        public long RejectFormId { get; set; }

        public long RejectFormPkId { get; set; }

        public string ConfirmKeyText { get; set; }

        public string RejectKeyText { get; set; }

        public string ParentRefGuid { get; set; }
        #endregion       
    }
}
