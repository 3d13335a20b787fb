/*
 * Unaudited entity for the ellanocmn_moduletypes table holding a name and a description; its key
 * column is "ModuleTypeId", whose value sits in __Id.
 */
using Ellano.Platform.Data;
using Ellano.Platform.DevOrgs.Infos;

namespace Ellano.Platform.DevOrgs.Entities
{
    [Audit(enabled: false)]
    internal class ModuleTypeEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public string ModuleTypeName { get; set; }
        public string Description { get; set; }
        public string __TableName => "ellanocmn_moduletypes";
        public string __PkColumn => "ModuleTypeId";
    }
}
