/*
 * Carries the settings of a calendar view over a report: the from-date, to-date, value and text
 * column names, display mode, view-all flag and viewer roles. ValidateAsync is the check run
 * before it is stored. It collects every problem into one list instead of stopping at the first:
 * an empty name, then a stored calendar that the IViewerManager from DependencyConfig returns
 * under the same name. The lookup uses a SelectRequest built from the incoming ActionRequest and
 * runs on every call, even when the name is empty.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System;
using System.Collections.Generic;
using Ellano.Data;
using System.Threading.Tasks;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class CalendarView : BaseRequest
    {
        public long CalendarViewId { get; set; }

        public string CalendarName { get; set; }

        public string DisplayName { get; set; }

        public string FromDateColumn { get; set; }

        public string ToDateColumn { get; set; }

        public string ValueColumn { get; set; }

        public string TextColumn { get; set; }

        public long ReportId { get; set; }

        public int DisplayModeTypeId { get; set; }

        public bool ViewAll { get; set; }
        
        public string ReportUniqueId { get; set; }

        public List<ViewerRole> ViewerRoles { get; set; }

        public bool IsFromUI { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
           return null;
        }

        public async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(this.CalendarName))
                errors.Add("Calendar name is required");
            var manager = DependencyConfig.Resolve<IViewerManager>();
            var srequest = SelectRequest.FromRequest(request);
            // The lookup is by name only, and whatever it returns is compared again below, so a
            // returned calendar is not a clash by itself.
            var calInfo = await manager.GetCalendarViewAsync(srequest, this.CalendarName);
            if (calInfo.Result != null)
            {
                // Adds the duplicate error only when the stored name equals this name exactly; the
                // check excludes this view's own id.
                if (calInfo.Result.CalendarName == this.CalendarName && calInfo.Result.CalendarViewId != this.CalendarViewId)
                    errors.Add("Calendar Name alreday exists");
            }
            // An empty list gives a success response with no payload; otherwise every collected
            // message goes back in one error response.
            if (errors.Count == 0)
                return ActionResponse.CreateSuccessResponse("Success", null);
            else
                return ActionResponse.CreateErrorResponse("Error", errors);
        }
    }
}
