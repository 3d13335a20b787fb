/*
 * For one installed app, sends a list of stage-to-role entries. The second class is the plain item
 * type, with an exclude flag and an integer status.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public partial class DefaultStageRole : BaseRequest, IRequest
    {
        public long InstalledAppId { get; set; }
        public List<DefaultStageRoleProperties> StageRoles { get; set; }
    }

    public class DefaultStageRoleProperties
    {
        public long StageId { get; set; }
        public long RoleId { get; set; }
        public bool IsExclude { get; set; }
        public int Status { get; set; }
    }
}
