/*
 * Maps user accounts to EllanoCommon_Users with an identity key. Each row holds contact,
 * confirmation, lockout, credential and profile fields plus a PrimaryTenantId, and the table is
 * named only through __TableName.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Entities
{
    [Audit(false)]
    internal class UserEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("UserId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public string Email { get; set; }
        /// <summary>
        /// [Required] on the bool, DateTime and int properties can never fail, because they can't
        /// be null. Only the string properties are really checked, and a null or empty value is
        /// rejected.
        /// </summary>
        [Required]
        public bool EmailConfirmed { get; set; }
        [Required]
        public string ContactNumber { get; set; }
        [Required]
        public bool ContactNumberConfirmed { get; set; }
        [Required]
        public bool TwoFactorEnabled { get; set; }
        /// <summary>
        /// LockOutEndDate is not nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        [Required]
        public DateTime LockOutEndDate { get; set; }
        [Required]
        public bool LockOutEnabled { get; set; }
        [Required]
        public int AccessFailedCount { get; set; }
        [Required]
        public string UserName { get; set; }
        [Required]
        public string PasswordHash { get; set; }
        [Required]
        public string SecurityStamp { get; set; }
        /// <summary>
        /// FirstName, LastName and StaticSession carry no [Required], so they may be null.
        /// IsAnonymousUser is false when unset, and PrimaryTenantId is 0.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string StaticSession { get; set; }
        public bool IsAnonymousUser { get; set; }
        public long PrimaryTenantId { get; set; }


        public string __PkColumn => "UserId";
        public string __TableName => "EllanoCommon_Users";
        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
