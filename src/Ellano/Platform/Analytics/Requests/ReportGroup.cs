/*
 * Holds a report group's fields and checks them in ValidateAsync, which collects every problem
 * into one error list instead of stopping at the first. It requires a group name and asks the
 * report manager, resolved from the dependency container, for a stored group with that name. The
 * synchronous Validate returns null and checks nothing.
 */
using Ellano.Dependency;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    ///<summary>
    ///This Class is used to get Report Group data
    ///</summary> 
    [System.Serializable]
    public class ReportGroup : BaseRequest
    {
        public long ReportGroupId { get; set; }
        public string GroupName { get; set; }
        public bool IsInternalGroup { get; set; }
        public int ReportGroupIndex { get; set; }
        public long ParentGroupId { get; set; }
        public string ParentGroupName { get; set; }
        public string DisplayName { get; set; }
        public string RecursiveParentName { get; set; }
        public bool EnableFolder { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();

            if (string.IsNullOrEmpty(GroupName))
                errors.Add("Report group name is required");

            IReportManager manager = DependencyConfig.Resolve<IReportManager>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // This lookup runs even when GroupName is empty, after the required-name error has
            // already been added.
            var ReportGroupInfo = await manager.GetReportGroupAsync(srequest, GroupName);
            if (ReportGroupInfo.Result != null)
            {
                // Example: editing group 7 under its own name finds id 7 and passes. A new group
                // with id 0 whose name is already stored as group 7 gets the duplicate error.
                if (ReportGroupId != ReportGroupInfo.Result.ReportGroupId)
                {
                    errors.Add("Report group name already exists");
                }
            }

            return errors.Count == 0 ? ActionResponse.CreateSuccessResponse("Success") : ActionResponse.CreateErrorResponse("Error", errors);
        }
     }
} 
