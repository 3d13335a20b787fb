/*
 * Maps one user's placement of a portlet in EllanoNavigation_UserPortlets: the portlet, its
 * GroupableStatusId, its DisplayIndex and the user. It is the only public class among these
 * entities; the others are internal.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("EllanoNavigation_UserPortlets")]
    [Serializable]
    [Audit(false)]
    public class UserPortletEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The Key attribute sits on __Id, mapped to column UserPortletId, and the database
        /// generates it on insert.
        /// </summary>
        [Column("UserPortletId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public long UserPortletId { get; set; }
        public long PortletId { get; set; }
        public long GroupableStatusId { get; set; }
        public int DisplayIndex { get; set; }
        public long UserId { get; set; }

        /// <summary>
        /// nameof yields the text UserPortletId from the plain property on the line above, which
        /// matches the column that __Id maps to.
        /// </summary>
        public string __PkColumn => nameof(UserPortletEntity.UserPortletId);
        public string __TableName => "EllanoNavigation_UserPortlets";
    }
}
