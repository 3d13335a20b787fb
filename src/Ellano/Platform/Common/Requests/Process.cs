/*
 * Represents a tracked process run and moves it through its states. Start or StartChild creates a
 * record stamped with the current UTC time. Fail or Complete then sets the end time, status id,
 * message and status text on that same instance and returns it, so calls can be chained. Status
 * ids pair with ProcessStatus names as set here: 1 with Started, 3 with Completed and 4 with
 * Failed.
 */
using System;
using Ellano.Platform.Common.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Requests
{
    [Serializable]
    public class Process : BaseRequest, IRequest
    {
        public string ProcessId { get; set; }
        public string ParentProcessId { get; set; }
        public int ProcessStatusId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string ProcessName { get; set; }
        public long RefTenantId { get; set; }
        public string TenantName { get; set; }
        public string Message { get; set; }
        public string ProcessStatus { get; set; }
        /// <summary>
        /// Creates a top-level run. EndDate stays DateTime.MinValue until Fail or Complete runs.
        /// The Started name is stored in Message, while ProcessStatus stays null.
        /// </summary>
        public static Process Start(string processName)
        {
            return new Process
            {
                ProcessName = processName,
                StartDate = DateTime.UtcNow,
                EndDate = DateTime.MinValue,
                ProcessStatusId = 1,
                Message = Ellano.Platform.Common.Enums.ProcessStatus.Started.ToString()
            };
        }
        /// <summary>
        /// Creates a run under parentProcessid for one tenant. Here the Started name is stored in
        /// ProcessStatus, and Message stays null.
        /// </summary>
        public static Process StartChild(string processName, string parentProcessid, long refTenantId, string tenantName)
        {
            return new Process
            {
                ProcessName = processName,
                StartDate = DateTime.UtcNow,
                EndDate = DateTime.MinValue,
                ProcessStatusId = 1,
                ProcessStatus = Ellano.Platform.Common.Enums.ProcessStatus.Started.ToString(),
                ParentProcessId = parentProcessid,
                RefTenantId = refTenantId,
                TenantName = tenantName
            };
        }
        /// <summary>
        /// Changes this instance instead of making a copy. For example,
        /// Start("sync").Fail("timeout") gives one Process with status id 4, Message "timeout" and
        /// ProcessStatus "Failed".
        /// </summary>
        public Process Fail(string message)
        {
            this.EndDate = DateTime.UtcNow;
            this.ProcessStatusId = 4;
            this.Message = message;
            this.ProcessStatus = Ellano.Platform.Common.Enums.ProcessStatus.Failed.ToString();
            return this;
        }
        /// <summary>
        /// Works like Fail, but sets status id 3 and the Completed name.
        /// </summary>
        public Process Complete(string message)
        {
            this.EndDate = DateTime.UtcNow;
            this.ProcessStatusId = 3;
            this.Message = message;
            this.ProcessStatus = Ellano.Platform.Common.Enums.ProcessStatus.Completed.ToString();
            return this;
        }

        #region IRequest Members

        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse response = new ActionResponse();
            return response = ActionResponse.CreateSuccessResponse("Success", null);
        }
        #endregion
    }
}
