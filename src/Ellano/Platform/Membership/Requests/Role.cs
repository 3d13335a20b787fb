/*
 * Role request payload whose async validation requires an internal role and rejects a role name
 * already held by another role; the synchronous Validate accepts everything.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Managers;

namespace Ellano.Platform.Membership.Requests
{
    [Serializable]
    public class Role : BaseRequest
    {
        public long RoleId { get; set; }
        public string RoleName { get; set; }
        public String Description { get; set; }
        public Boolean IsPublic { get; set; }
        public Boolean AutoAssignment { get; set; }
        public Boolean IsAdminRole { get; set; }
        public long InternalRoleId { get; set; }
        public int SecurityMode { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success", null);
        }

        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            // An InternalRoleId of 0 counts as missing and fails before any lookup.
            if (this.InternalRoleId == 0)
            {
                return ActionResponse.CreateErrorResponse("500", "InternalRole is Mondatory!");
            }
            else
            {
                var manager = DependencyConfig.Resolve<IIdentityManager>();
                var srequest = SelectRequest.FromRequest(request);
                // Looks up a role by this name via the identity manager from the dependency
                // container.
                var deptResult = await manager.GetRoleAsync(srequest, this.RoleName);
                if (deptResult.Result != null)
                {
                    // A match with the same RoleId is this role itself, so an update that keeps
                    // its name passes; a new role (RoleId 0) matching an existing role with RoleId
                    // 5 fails since 5 differs from 0.
                    if (deptResult.Result.RoleId != this.RoleId)
                    {
                        return ActionResponse.CreateErrorResponse("Error", "Role Name already exists");
                    }
                }
            }
            return ActionResponse.CreateSuccessResponse("Success", null);
        }
    }
}
