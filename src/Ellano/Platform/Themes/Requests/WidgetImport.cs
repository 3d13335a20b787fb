using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Providers;

namespace Ellano.Platform.Themes.Requests
{
    using System.Collections.Generic;
    using Ellano.Platform.Apps.Infos;
    using Ellano.Platform.Data;
    using Ellano.Platform.Forms.Infos;
    using Ellano.Platform.Membership.Infos;

    /// <summary>
    /// WidgetImport Class
    /// </summary>
    public class WidgetImport : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets widgetObj
        /// </summary>
        public Ellano.Platform.Themes.Providers.Widget WidgetObj { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsDuplicate
        /// </summary>
        public bool IsDuplicate { get; set; }
        
        /// <summary>
        /// Gets or sets WidgetInfo
        /// </summary>
        public Ellano.Platform.Themes.Infos.Widget WidgetInfo { get; set; }

        /// <summary>
        /// Gets or sets WidgetDesignInfo
        /// </summary>
        public Ellano.Platform.Themes.Infos.WidgetDesign WidgetDesignInfo { get; set; }

        /// <summary>
        /// Gets or sets WidgetLayoutInfo
        /// </summary>
        public Ellano.Platform.Themes.Infos.WidgetLayout WidgetLayoutInfo { get; set; }
        
        /// <summary>
        /// Gets or sets AppInfos
        /// </summary>
        public List<InstalledApp> AppInfos { get; set; }

        /// <summary>
        /// Gets or sets AppPermissionInfos
        /// </summary>
        public List<AppPermission> AppPermissionInfos { get; set; }  

        /// <summary>
        /// Gets or sets RoleInfo
        /// </summary>
        public List<Role> RoleInfos { get; set; }  

        /// <summary>
        /// Gets or sets FormInfo
        /// </summary>
        public List<Form> FormInfos { get; set; }   

        /// <summary>
        /// Gets or sets a value indicating whether IsFromAppImport
        /// </summary>
        public bool IsFromAppImport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsFromWidgetImport
        /// </summary>
        public bool IsFromWidgetImport { get; set; }

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="request">request parameter</param>
        /// <returns>retuns method</returns>
        public ActionResponse Validate(ActionRequest request)
        {
            // This always returns success without reading any property. IsDuplicate,
            // IsFromAppImport, IsFromWidgetImport and the attached info lists are not checked
            // here, and neither is a null WidgetObj or WidgetInfo. Any rule on an import, such as
            // rejecting a duplicate widget, has to be applied by the code that processes the
            // import.
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
