/*
 * Carries the settings for a new stage of an installed app: name, status, colour, ordering,
 * direction, permission and default flags. Validate checks only two strings, AppkeyUniqueId and
 * RefStatusName. Each one that is null or empty adds its own error, so both can be reported at
 * once. It makes no lookup, so duplicate names or short codes are not caught here.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    [Serializable]
    public class CreateStage : BaseRequest, IRequest
    {
        public string StageName { get; set; }
        public string Description { get; set; }
        public int RefStatusId { get; set; }
        public long StageId { get; set; }
        public string RefStatusName { get; set; }
        public string ColorCode { get; set; }
        public string ShortCode { get; set; }
        public long StageStatusId { get; set; }
        public long InstalledAppId { get; set; }
        public string AppkeyUniqueId { get; set; }
        public string StageUpdatedTable_Delete { get; set; }
        public int StageIndex { get; set; }
        public int SuccessPercentage { get; set; }
        public bool IsSystemGenerated { get; set; }
        public bool IsDefault { get; set; }
        public bool IsForward { get; set; }
        public bool IsBackward { get; set; }
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        public int ReasonMandatory { get; set; }
        public long ReportId { get; set; }
        public long FormId { get; set; }
        public bool DefaultForAll { get; set; }
        public int OverDue { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            List<string> errors = new List<string>();
            // Example: AppkeyUniqueId "abc" with an empty RefStatusName gives one error; both
            // empty gives two.
            if (string.IsNullOrEmpty(this.AppkeyUniqueId))
            {
                errors.Add("Appkey cannot be empty");
            }
            if (string.IsNullOrEmpty(this.RefStatusName))
            {
                errors.Add("Ref status name cannot be empty");
            }
            if (errors.Count == 0)
            {
                result = ActionResponse.CreateSuccessResponse("Success", null);
            }
            else
            {
                // The response is labelled "Error" and carries the full list of collected
                // messages.
                result = ActionResponse.CreateErrorResponse("Error", errors);
            }
            return result;
        }
    }
}
