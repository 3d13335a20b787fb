/*
 * Partial request giving one role's view and change access to a stage, with a separate exclude
 * flag for each.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public partial class StageRole : BaseRequest, IRequest
    {
        public long RoleId { get; set; }
        public long StageId { get; set; }
        public long StageRoleId { get; set; }
        public bool ExcludeViewRole { get; set; }
        public bool ExcludeChangeRole { get; set; }
        public bool ViewStage { get; set; }
        public bool ChangeStage { get; set; }
    }
}
