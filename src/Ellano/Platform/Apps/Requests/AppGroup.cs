/*
 * Request model for an app group: its name, icon, display order, contact id, public flag and
 * installed app ids. The asynchronous validation rejects a missing name and a name already held by
 * another group. It looks that name up through an app manager resolved from the dependency
 * container.
 */
using System;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using System.Collections.Generic;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Apps.Requests
{

    public class AppGroup : BaseRequest, IRequest
    {
        public long AppGroupId { get; set; }

        public string AppGroupName { get; set; }

        public string IconName { get; set; }

        public int DisplayIndex { get; set; }

        public long ContactId { get; set; }

        public bool PublicGroup { get; set; }

        public List<long> InstalledApps { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }

        /// <summary>
        /// Validates the  this <see cref="AppGroup"/> object.  
        /// </summary>
        /// <param name="request">The request the validation runs for.</param>
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(AppGroupName))
                errors.Add("Group name is required");
            IAppManager manager = DependencyConfig.Resolve<IAppManager>();

            SelectRequest srequest = SelectRequest.FromRequest(request);
            // A group found under the same name passes only if its id equals this one. For
            // example, saving group 7 under its own name succeeds, while a new group with id 0
            // reusing that name fails.
            SelectResponse<Ellano.Platform.Apps.Infos.AppGroup> appinfo = await manager.GetAppGroupAsync(srequest, AppGroupName);
            if (appinfo.Result != null)
            {
                if (appinfo.Result.AppGroupId != this.AppGroupId)
                    errors.Add("Group name already exists");
            }
            // Both messages can be reported together, and a success response carries a null
            // payload.
            if (errors.Count == 0)
                return ActionResponse.CreateSuccessResponse("Success",null);
            else
                return ActionResponse.CreateErrorResponse("Error", errors);
        }
    }
}
