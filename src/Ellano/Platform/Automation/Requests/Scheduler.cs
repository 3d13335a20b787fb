/*
 * Request carrying a scheduler's id, name, tenure length, tenure type and system name. Its
 * Validate step accepts it only when a scheduler has been chosen.
 */
using Ellano.Core;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Core.Helpers;

namespace Ellano.Platform.Automation.Requests
{
    public class Scheduler : BaseRequest, IRequest
    {
        public int SchedulerId { get; set; }
        public string SchedulerName { get; set; }
        public int Tenure { get; set; }
        public TenureType TenureType { get; set; }
        public string SystemName { get; set; }

        public Data.ActionResponse Validate(ActionRequest request)
        {
            ActionResponse actionResponse = new ActionResponse();

            // Only SchedulerId is checked: 0 means none was selected and yields the error, while
            // the name, tenure and type pass unchecked.
            if (SchedulerId==0)
                return actionResponse = ActionResponse.CreateErrorResponse("Error", "Please select any Scheduler");

            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
