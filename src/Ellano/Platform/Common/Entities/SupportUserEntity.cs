/*
 * Maps support-user records to ellanocommon_supportusers. It is the only public class among these
 * entities; all the others are internal.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    [Table("ellanocommon_supportusers")]
    [Audit(false)]
    public class SupportUserEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("SupportUserId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// UserId and EllanoId are separate references without foreign-key attributes, and the two
        /// URL strings carry no validation attributes.
        /// </summary>
        public long UserId { get; set; }
        public string EllanoId { get; set; }
        public string StaticListUrl { get; set; }
        public string StaticCreateUrl { get; set; }

        public string __TableName => "ellanocommon_supportusers";

        public string __PkColumn => "SupportUserId";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
