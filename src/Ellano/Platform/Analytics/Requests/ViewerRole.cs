using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    /// <summary>
    /// This holds one role's rights on one viewer of a report. It has view, change and exclude
    /// flags.
    /// </summary>
    public class ViewerRole : BaseRequest, IRequest
    {
        /// <summary>
        /// To get and set Report Viewer Role Id
        /// </summary>
        public long ViewerRoleId { get; set; }

        /// <summary>
        /// To get and set Role Id
        /// </summary>
        public long RoleId { get; set; }
        /// <summary>
        /// To get and set Role Name
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// To get and set Report Id
        /// </summary>
        public long ReportId { get; set; }
        /// <summary>
        /// To get and set Viewer Id
        /// </summary>
        public long ViewerId { get; set; }
        /// <summary>
        /// ViewerName is a plain property and is not read from ViewerId.
        /// </summary>
        public string ViewerName { get; set; }
        /// <summary>
        /// To get and set Change Viewer
        /// </summary>
        public bool ChangeViewer { get; set; }
        /// <summary>
        /// To get and set View Viewer
        /// </summary>
        public bool ViewViewer { get; set; }
        /// <summary>
        /// This is the viewer counterpart of ReportRole.ExcludeViewReport.
        /// </summary>
        public bool ExcludeViewViewer { get; set; }
        public bool ViewAll { get; set; }
        /// <summary>
        /// Use to determine whether it is viewer or Report Managemnet
        /// </summary>
        public bool IsReportPermissions { get; set; }
        #region Abstract Methods
        /// <summary>
        /// This always returns null, so no checks run for this type.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        #endregion
    }
}
