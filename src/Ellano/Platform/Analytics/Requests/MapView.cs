/*
 * Defines a map view over a report and validates it before saving. It holds the LatColumn and
 * LngColumn names, a main template, header, detail and footer templates, a display mode and viewer
 * roles. ValidateAsync overrides the base check and collects a missing-name message. It then asks
 * the IViewerManager from DependencyConfig for a map by this name; a stored map with an identical
 * name but another id adds a duplicate message. Both checks run every time, so callers receive all
 * problems together.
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
    public class MapView : BaseRequest
    {
        public long MapViewId { get; set; }

        public string MapName { get; set; }

        public string DisplayName { get; set; }

        public string LatColumn { get; set; }

        public string LngColumn { get; set; }

        public long ReportId { get; set; }

        public string TemplateText { get; set; }

        public string HeaderTemplateText { get; set; }

        public string DetailTemplateText { get; set; }

        public string FooterTemplateText { get; set; }

        public int DisplayModeTypeId { get; set; }

        public bool ViewAll { get; set; }


        public string ReportUniqueId { get; set; }

        public List<ViewerRole> ViewerRoles { get; set; }

        public bool IsFromUI { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
           return null;
        }

        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(this.MapName))
                errors.Add("Map name is required");
            var manager = DependencyConfig.Resolve<IViewerManager>();
            var srequest = SelectRequest.FromRequest(request);
            // A null Result means no stored map matched, so no duplicate message is added.
            var mapInfo = await manager.GetMapViewAsync(srequest, this.MapName);
            if (mapInfo.Result != null)
            {
                // Only an exact match on the returned name counts as a duplicate, and this map's
                // own id is excluded.
                if (mapInfo.Result.MapName == this.MapName && mapInfo.Result.MapViewId != this.MapViewId)
                    errors.Add("Map Name alreday exists");
            }
            // With no messages a success response with no data is returned; otherwise all messages
            // go back in one error response.
            if (errors.Count == 0)
                return ActionResponse.CreateSuccessResponse("Success", null);
            else
                return ActionResponse.CreateErrorResponse("Error", errors);
        }
    }
}
