/*
 * Holds a template viewer's settings: header, body, footer and print texts, paging and display
 * options, nested sub-templates and viewer roles. ValidateAsync checks a new or edited template
 * and gathers errors into a list: a missing name, and a name already used by another stored
 * template, found through the viewer manager from the dependency container. The synchronous
 * Validate returns null without checking.
 */
using Ellano.Dependency;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    ///<summary>
    ///This Class is used to get Report Template data
    ///</summary> 
    [Serializable()]
    public class TemplateView : BaseRequest
    {
        public long TemplateViewId { get; set; }
        public string TemplateName { get; set; }
        public string DisplayName { get; set; }
        public string HeaderText { get; set; }
        public string TemplateText { get; set; }
        public string FooterText { get; set; }
        public long ReportId { get; set; }
        public bool EnableCardMode { get; set; }
        public int PageSize { get; set; }
        public string SubTemplates { get; set; }
        public bool EnableSubTemplatesMode { get; set; }
        public bool IsCarousel { get; set; }        
        public string Js { get; set; }
        public int DisplayModeTypeId { get; set; }
        public bool IsDefault { get; set; }
        public string PrintTemplateText { get; set; }
        public string PrintHeaderText { get; set; }
        public string PrintFooterText { get; set; }
        public bool ViewAll { get; set; }

        /// <summary>
        /// SubTemplateList holds whole TemplateView objects while SubTemplates is a separate
        /// string, and the class does not derive one from the other.
        /// </summary>
        public List<TemplateView> SubTemplateList { get; set; }
        public string ReportUniqueId { get; set; }

        public bool IsFromUI { get; set; }
        public List<ViewerRole> ViewerRoles { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {

            return null;
        }
        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            List<string> errors = new List<string>();

            if (string.IsNullOrEmpty(TemplateName))
                errors.Add("Template name is required");

            IViewerManager manager = DependencyConfig.Resolve<IViewerManager>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // This lookup runs even when TemplateName is empty, after the required-name error has
            // already been added.
            var tempInfo = await manager.GetTemplateAsync(srequest, TemplateName);
            // Example: saving template 5 under its own name finds id 5 and passes. A new template
            // with id 0 is rejected whenever any stored template has that name.
            if (tempInfo.Result != null)
            {
                // A name match counts as a duplicate for a new template (TemplateViewId 0) or when
                // the stored template with that name has a different id.
                if (TemplateViewId == 0 || tempInfo.Result.TemplateViewId != TemplateViewId)
                    errors.Add("Template Name alreday exists");
            }
            return errors.Count == 0 ? ActionResponse.CreateSuccessResponse("Success") : ActionResponse.CreateErrorResponse("Error", errors);
        }

    }
} 
