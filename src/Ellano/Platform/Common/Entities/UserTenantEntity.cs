/*
 * Maps rows of EllanoCommon_UserTenants with a generated key. Besides EllanoId, a row holds three
 * flags and three ticket counts, and no tenant id property appears in this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    /// <summary>
    /// Links a user to a tenant through EllanoId; the ticket counters are plain stored columns.
    /// </summary>
    [Table("EllanoCommon_UserTenants")]
    [Audit(false)]
    internal class UserTenantEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("UserTenantId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public string EllanoId { get; set; }
        /// <summary>
        /// IsDefault and SecDataEnabled carry [Required], but as bools they always pass it, and
        /// unset they are false.
        /// </summary>
        [Required]
        public bool IsDefault { get; set; }
        [Required]
        public bool SecDataEnabled { get; set; }
        /// <summary>
        /// The three long counts start at 0, and nothing here keeps PendingTickets or TotalAnswered
        /// within TotalTickets.
        /// </summary>
        public long TotalTickets { get; set; }
        public long PendingTickets { get; set; }
        public long TotalAnswered { get; set; }
        public bool AutoLogin { get; set; }

        public string __PkColumn => "UserTenantId";

        public string __TableName => "EllanoCommon_UserTenants";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
