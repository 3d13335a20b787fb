/*
 * Maps a row of ellanocommon_onlineusers that records a connection id, the user and tenant, a
 * session and a FromDate to ToDate span. Auditing is turned off for this entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Reminders.Entities
{
    /// <summary>
    /// There is no Table attribute here, so __TableName is the only place this type names
    /// ellanocommon_onlineusers.
    /// </summary>
    [Audit(false)]
    class OnlineUserEntity : BaseEntity, IEntity<long>, IEntity, ICommonEntity
    {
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
        /// NotMapped keeps this override out of the column mapping; it reports that __Id is an
        /// identity key.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity => true;

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
