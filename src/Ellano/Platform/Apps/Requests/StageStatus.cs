/*
 * Carries a stage status create or update request and checks it. ValidateAsync gathers every
 * problem into one list rather than stopping at the first. It fetches the app key's existing
 * statuses through IStageManager to look for duplicates and to work out the next RefStatusId. It
 * then returns a success response, or an error response that carries all the messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Dependency;
using Ellano.Platform.Apps.Providers;

namespace Ellano.Platform.Apps.Requests
{
    [Serializable()]
    public class StageStatus : BaseRequest, IRequest
    {
        public long StageStatusId { get; set; }
        public string StageStatusName { get; set; }
        public int RefStatusId { get; set; }
        public long AppKeyId { get; set; }
        public bool IsSystemGenerated { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            // Returns null and checks nothing; the checks live in ValidateAsync.
            return null;
        }

        public async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            // Permission checks are switched off for the lookup of existing statuses, which runs
            // under the caller's transaction and identity.
            SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity, DisablePermissionCheck = true };
            ActionResponse result = new ActionResponse();
            List<string> errors = new List<string>();
            if (AppKeyId == 0)
            {
                errors.Add("Please select appkeyid");
            }
            if (string.IsNullOrEmpty(StageStatusName))
            {
                errors.Add("Please enter stagestatusname");
            }
            if (RefStatusId == 0)
            {
                errors.Add("Refstatusid should not be 0");
            }
            IStageManager manager = DependencyConfig.Resolve<IStageManager>();
            var stagestatus = await manager.GetStageStatusesAsync(srequest,AppKeyId);
            if (stagestatus.Result != null)
            {
                // Infos.StageStatus is written out because the bare name StageStatus is this
                // request class. A match on either the name or the RefStatusId counts as a clash.
                // The row with this StageStatusId is skipped, so an update does not clash with
                // itself.
                List<Infos.StageStatus> refstatus = stagestatus.Result.Where(s => (s.RefStatusId ==RefStatusId || s.StageStatusName== StageStatusName) && s.StageStatusId != StageStatusId).ToList();
                if(refstatus.Count>0)
                {
                    errors.Add("StageStatusname and RefStatusId already exists");
                }
            }
            // OrderBy followed by LastOrDefault gives the highest RefStatusId, or 0 when there are
            // no statuses or Result is null. Take a new status (StageStatusId 0) when refs 1, 2
            // and 3 already exist: lastrefid is 3, so RefStatusId must be 4. With no existing
            // statuses, this rule is skipped.
            int lastrefid = stagestatus.Result?.OrderBy(o=>o.RefStatusId).Select(s => s.RefStatusId).LastOrDefault() ?? 0;
            if(StageStatusId == 0 && lastrefid!=0 && RefStatusId!= lastrefid + 1)
            {
                errors.Add("RefStatusId must be "+(lastrefid+1));
            }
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
