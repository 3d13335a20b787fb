/*
 * Carries a stage move for a referenced record: the target and previous stage, direction flags,
 * and reason, description and comment fields. It is marked Serializable. Its Validate returns a
 * success response unconditionally, so no field is checked here, not even Reason when
 * ReasonMandatory is set.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    [Serializable]
    public class ChangeStage : BaseRequest, IRequest
    {
        public string VersionGuid { get; set; }
        public long StageId { get; set; }
        public long StageChangeId { get; set; }
        public long InstalledAppId { get; set; }
        public string RefGuid { get; set; }
        public long Refid { get; set; }
        public long OldStageId { get; set; }
        public string Reason { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// An int, not a bool; nothing in this class reads it.
        /// </summary>
        public int ReasonMandatory { get; set; }
        public long StageReasonId { get; set; }
        public bool IsForward { get; set; }
        public bool IsBackward { get; set; }
        public int RefStatusId { get; set; }
        public long CommentId { get; set; }
        public bool IsFromTask { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
