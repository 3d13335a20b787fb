namespace Ellano.Platform.Themes.Requests
{
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq.Expressions;
    using System.Security.Cryptography;
    using Ellano.Core.Helpers;
    using Ellano.Core.Helpers.Files;
    using Ellano.Data.Enums;
    using Ellano.Data.Expressions;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Apps.Infos;
    using Ellano.Platform.Apps.Managers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;
    using Ellano.Platform.Forms.Enums;
    using Ellano.Platform.Membership.Infos;
    using Ellano.Platform.Membership.Enums;
    using Ellano.Platform.Themes.Infos;
    using Ellano.Platform.Forms.Infos;
    using Ellano.Platform.Analytics.Managers;
    using Ellano.Platform.Themes.Enums;

    /// <summary>
    /// UserPortlet class
    /// </summary>
    public class UserPortlet : BaseRequest, IRequest
    {
        /// <summary>
        /// Enumeration values for UserPortlet
        /// </summary>
        public enum Property
        {
            /// <summary>
            /// enumerator for PortletId
            /// </summary>
            PortletId,

            /// <summary>
            /// enumerator for UserPortletId
            /// </summary>
            UserPortletId,

            /// <summary>
            /// enumerator for DisplayIndex
            /// </summary>
            DisplayIndex,

            /// <summary>
            /// enumerator for CreatedDate
            /// </summary>
            CreatedDate,

            /// <summary>
            /// enumerator for GroupableStatusId
            /// </summary>
            GroupableStatusId,

            /// <summary>
            /// enumerator for CreatedBy
            /// </summary>
            CreatedBy,

            /// <summary>
            /// enumerator for StatusId
            /// </summary>
            StatusId,

            /// <summary>
            /// enumerator for LastUpdatedBy
            /// </summary>
            LastUpdatedBy,

            /// <summary>
            /// enumerator for LastUpdatedDate
            /// </summary>
            LastUpdatedDate,

            /// <summary>
            /// enumerator for StatusName
            /// </summary>
            StatusName,

            /// <summary>
            /// enumerator for TenantId
            /// </summary>
            TenantId,

            /// <summary>
            /// enumerator for SourceId
            /// </summary>
            SourceId,

            /// <summary>
            /// enumerator for LatId
            /// </summary>
            LatId,

            /// <summary>
            /// enumerator for LngId
            /// </summary>
            LngId,

            /// <summary>
            /// enumerator for OwnerId
            /// </summary>
            OwnerId,

            /// <summary>
            /// enumerator for VersionGuid
            /// </summary>
            VersionGuid,

            /// <summary>
            /// enumerator for RemoteId
            /// </summary>
            RemoteId,
        }

        /// <summary>
        /// Gets or sets portletId
        /// </summary>
        public long PortletId { get; set; }

        /// <summary>
        /// Gets or sets UserPortletId
        /// </summary>
        public long UserPortletId { get; set; }

        /// <summary>
        /// Gets or sets DisplayIndex
        /// </summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets UserId
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// Gets or sets GroupableStatusId
        /// </summary>
        public long GroupableStatusId { get; set; }

        /// <summary>
        /// Gets or sets PortletName
        /// </summary>
        public string PortletName { get; set; }

        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="request">request parameter</param>
        /// <returns>retuns ActionResponse</returns>
        public ActionResponse Validate(ActionRequest request)
        {
            // This default value is never returned as it stands; both branches below replace it.
            ActionResponse response = new ActionResponse();
            // Nothing in this method adds to Errors, so the list stays empty when the check below
            // runs.
            List<string> Errors = new List<string>();

            // Because Errors is empty at this point, this branch is always taken and the method
            // always reports success. That holds whatever values the properties hold, including a
            // zero PortletId or a null PortletName.
            if (Errors.Count == 0)
                response = ActionResponse.CreateSuccessResponse("Success");
            else
                response = ActionResponse.CreateErrorResponse("Error", Errors);
            // Callers receive a success response for every UserPortlet, so any rule on these
            // properties has to be enforced by the caller.
            return response;
        }
    }
}
