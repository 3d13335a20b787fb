/*
 * Holds a card view definition for a report and validates it before it is stored: applied and
 * assign column names, a template text, a divide-group flag, display mode and viewer roles.
 * ValidateAsync overrides the base request's async check. It records a missing name, then asks the
 * IViewerManager resolved from DependencyConfig for a card with the same name, and records a clash
 * if a different id owns it. All messages come back together in one error response, or as a
 * success response when there are none.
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
    public class CardView : BaseRequest
    {
        public long CardViewId { get; set; }

        public string CardName { get; set; }

        public string DisplayName { get; set; }

        public string AppliedColumn { get; set; }

        public string AssignColumn { get; set; }

        public bool IsDivideGroup { get; set; }

        public string TemplateText { get; set; }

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

        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(this.CardName))
                errors.Add("Card name is required");
            var manager = DependencyConfig.Resolve<IViewerManager>();
            var srequest = SelectRequest.FromRequest(request);
            // The lookup runs even for an empty name; a null Result means no stored card has that
            // name and adds nothing.
            var cardInfo = await manager.GetCardViewAsync(srequest, this.CardName);
            if (cardInfo.Result != null)
            {
                // Only an exact match on the returned name counts as a duplicate, and this card's
                // own id is excluded.
                if (cardInfo.Result.CardName == this.CardName && cardInfo.Result.CardViewId != this.CardViewId)
                    errors.Add("Card Name alreday exists");
            }
            if (errors.Count == 0)
                return ActionResponse.CreateSuccessResponse("Success", null);
            else
                return ActionResponse.CreateErrorResponse("Error", errors);
        }
    }
}
