/*
 * Carries a stage of an installed app for create or edit, with reasons, direction flags, provider
 * ids and a nested StageList. ValidateAsync first requires StageName, ShortCode and a nonzero
 * StageStatusId, and returns early if any of them is missing. Only then does it query
 * IStageManager twice: once for a stage with the same app, status and name, and once for the app's
 * stages with the same ShortCode. Both clash checks apply only when StageId is 0. The synchronous
 * Validate always succeeds.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    [Serializable]
    public class Stage : BaseRequest, IRequest
    {
        public long StageId { get; set; }
        public string StageName { get; set; }
        public string Description { get; set; }
        public long StageStatusId { get; set; }
        public string ColorCode { get; set; }
        public string ShortCode { get; set; }
        public long InstalledAppId { get; set; }
        public int StageIndex { get; set; }
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        public long? WorkFlowId { get; set; }
        public int SuccessPercentage { get; set; }
        public List<StageReason> StageReason { get; set; }
        public int ReasonMandatory { get; set; }
        public bool IsForward { get; set; }
        public bool IsBackward { get; set; }
        public bool IsDefault { get; set; }
        public List<Stage> StageList { get; set; }
        public string StageUpdatedTable_Delete { get; set; }
        public long DocPropertyId { get; set; }
        public long OnChangingProviderId { get; set; }
        public long OnChangedProviderId { get; set; }
        public long FormId { get; set; }
        public long ReportId { get; set; }
        public bool DefaultForAll { get; set; }

        public bool IsConclusive { get; set; }
        
        public int OverDue { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success", null);
        }

        public async override System.Threading.Tasks.Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(this.StageName))
            {
                errors.Add("please enter stage name");
            }
           
            if (string.IsNullOrEmpty(this.ShortCode))
            {
                errors.Add("please enter short code");
            }

            if (StageStatusId == 0)
            {
                errors.Add("please select stage status");
            }

            // Returning here keeps the lookups below from running with an empty name, an empty
            // code or a zero status.
            if (errors.Count > 0)
            {
                return ActionResponse.CreateErrorResponse("error", errors);
            }
            // Built fresh on the caller's transaction and identity, with DisablePermissionCheck
            // set, and used for both lookups below.
            SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity, DisablePermissionCheck = true };
            Managers.IStageManager manager = Ellano.Dependency.DependencyConfig.Resolve<Managers.IStageManager>();
            var stagevalidate=await manager.GetStageAsync(srequest, InstalledAppId, StageStatusId, StageName);
            // Applies only to a new stage (StageId 0), so edits skip this check. Example: a new
            // stage "Open" with status 3 in app 10, while stage 7 "Open" with status 3 exists,
            // gives the error.
            if (StageId == 0 && stagevalidate.Result != null && stagevalidate.Result.StageId != this.StageId)
            {
                errors.Add("stage name and stagestaus already exist");
            }
            // Looks up the app's stages by ShortCode alone, so a clash is found whatever their
            // name and status.
            var exp = Ellano.Data.Expressions.Exp.Eq(Infos.Stage.Property.ShortCode.ToString(), this.ShortCode);
            srequest.Filter(exp);
            var shortCodeStages = await manager.GetStagesAsync(srequest, InstalledAppId);
            // Like the name check, this runs only when StageId is 0; any existing stage with the
            // same ShortCode counts.
            if (StageId == 0 && shortCodeStages.Result.Count > 0)
            {
                errors.Add("short code already exist");
            }
            // Both clash errors can come back together in one response.
            if (errors.Count == 0)
            {
                result = ActionResponse.CreateSuccessResponse("Success", null);
            }
            else
            {
                result = ActionResponse.CreateErrorResponse("Error", errors);
            }
            return result;
        }
    }
}
