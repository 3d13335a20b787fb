/*
 * Unaudited entity for the ellanocmn_modules table. It holds a module's name, short code and
 * description plus two long id columns, ModuleTypeId and DevOrgId. Its key column is spelled
 * "ModuleId", capitalised unlike DevOrgEntity's "devorgid".
 */
using System.Reflection.Metadata;
using Ellano.Platform.Data;
using Ellano.Platform.DevOrgs.Infos;

namespace Ellano.Platform.DevOrgs.Entities
{
    [Audit(enabled: false)]
    internal class ModuleEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public string ModuleName { get; set; }
        public string ShortCode { get; set; }
        public string Description { get; set; }
        public long ModuleTypeId { get; set; }
        public long DevOrgId { get; set; }
        public string __TableName => "ellanocmn_modules";
        public string __PkColumn => "ModuleId";
    }
}
