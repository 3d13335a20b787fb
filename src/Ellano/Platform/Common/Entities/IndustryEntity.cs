/*
 * Maps industries to EllanoCommon_Industries with an identity key. __TableName and __PkColumn
 * repeat the names given in the Table and Column attributes, so a rename must touch both.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Common.Entities
{
    [Table("EllanoCommon_Industries")]
    [Audit(false)]
    internal class IndustryEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("IndustryId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Only IndustryName is required, so the other string columns may be null.
        /// </summary>
        [Required]
        public string IndustryName { get; set; }
        public string Description { get; set; }
        public string UniqueId { get; set; }
        public string FilePath { get; set; }
        public string AppUniqueKeys { get; set; }
        public bool IsDefaultData { get; set; }
        /// <summary>
        /// IndustryTenantId is a plain long with no foreign-key attribute, and it is 0 when unset.
        /// </summary>
        public long IndustryTenantId { get; set; }

        public string __PkColumn => "IndustryId";

        public string __TableName => "EllanoCommon_Industries";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
