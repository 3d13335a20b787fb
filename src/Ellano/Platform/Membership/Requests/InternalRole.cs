/*
 * Request payload for an internal role whose Validate accepts every instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Managers;

namespace Ellano.Platform.Membership.Requests
{
    [Serializable]
    public class InternalRole : BaseRequest, IRequest
    {
        public long InternalRoleId { get; set; }
        public string InternalRoleName { get; set; }
        public bool IsAdminRole { get; set; }
        public string Description { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            // Always succeeds with message "Success" and no data, whatever the field values, even
            // an empty name.
            return ActionResponse.CreateSuccessResponse("Success", null);
        }
    }

}
