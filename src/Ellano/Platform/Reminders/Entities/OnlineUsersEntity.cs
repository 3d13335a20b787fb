/*
 * Maps one row of ellanocommon_onlineusers, linking a connection to a user, tenant and session
 * over a From/To time span. Audit(false) is applied to the entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Entities
{
    [Audit(false)]
    public class OnlineUsersEntity : BaseEntity, IEntity<long>
    {
        #region Constructor
        #endregion

        #region Entity Elements/Members

        /// <summary>
        /// Stored in column OnlineUserId and generated by the database on insert; __PkColumn and
        /// __IsIdentity repeat both facts.
        /// </summary>
        [Key]
        [Column("OnlineUserId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public string ConnectionId { get; set; }

        public string EllanoId { get; set; }

        public long UserId { get; set; }
        public string UserName { get; set; }

        public long UserTenantId { get; set; }

        public string SessionId { get; set; }

        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        public string UserType { get; set; }

        public string __PkColumn => "OnlineUserId";

        public string __TableName => "ellanocommon_onlineusers";

        /// <summary>
        /// NotMapped keeps this flag out of the column mapping; it always reports true.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity => true;
        #endregion
    }
}
