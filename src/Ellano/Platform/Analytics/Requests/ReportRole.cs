using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    /// <summary>
    /// This holds one role's rights on one report. It joins RoleId to ReportId, with separate view
    /// and change flags.
    /// </summary>
    public class ReportRole : BaseRequest, IRequest
    {
        /// <summary>
        /// To get and set Report Role Id
        /// </summary>
        public long ReportRoleId { get; set; }

        /// <summary>
        /// To get and set Role Id
        /// </summary>
        public long RoleId { get; set; }

        /// <summary>
        /// To get and set Report Id
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// To get and set Change Report
        /// </summary>
        public bool ChangeReport { get; set; }

        /// <summary>
        /// To get and set View Report
        /// </summary>
        public bool ViewReport { get; set; }


        /// <summary>
        /// To get and set Role Name
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// To exclude role while viewing the report 
        /// </summary>
        public bool ExcludeViewReport { get; set; }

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
