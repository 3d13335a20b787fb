/*
 * Holds the flags for one named stage: whether all users may view it, change it or get it by
 * default. It also holds lists of stage roles and default stage roles, which start null.
 */
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Permissions.Providers
{
    public class StagePermission : BaseProvider
    {
        public string StageName { get; set; }
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        public bool DefaultForAll { get; set; }

        public string? AppUniqueId { get; set; }
        public List<StageRole> StageRoles { get; set; } 
        public List<DefaultStageRole> DefaultStageRoles { get; set; } 

    }
}
