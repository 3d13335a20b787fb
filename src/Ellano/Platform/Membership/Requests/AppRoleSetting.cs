/*
 * Request payload carrying an app role setting's fields; Validate checks nothing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Managers;

namespace Ellano.Platform.Membership.Requests
{
    [Serializable]
    public class AppRoleSetting : BaseRequest, IRequest
    {
        public long AppRoleSettingId { get; set; }
        public long RoleId { get; set; }
        public string SettingName { get; set; }
        /// <summary>
        /// SettingValue is an int, while the ids are longs.
        /// </summary>
        public int SettingValue { get; set; }
        public long RefId { get; set; }
        public string RefGuid { get; set; }
        public long StageId { get; set; }
        public long AppPermissionId { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            // Returns null rather than an ActionResponse, so a caller reading the result must
            // handle null.
            return null;
        }
    }
}
