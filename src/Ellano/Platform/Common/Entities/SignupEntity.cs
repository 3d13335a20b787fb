/*
 * Holds a signup's person and tenant details as plain strings, in the table named only through
 * __TableName.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Common.Entities
{
    [Audit(false)]
    internal class SignupEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        /// <summary>
        /// The key is not generated by the database, so SignupId must be assigned before insert.
        /// This class leaves __IsIdentity to BaseEntity.
        /// </summary>
        [Key, Column("SignupId"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long __Id { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string ContactNumber { get; set; }
        public string PasswordHash { get; set; }
        public string TenantName { get; set; }
        public string TenantShortCode { get; set; }

        #region IEntity

        public string __PkColumn => "SignupId";
        public string __TableName => "EllanoCommon_Signups";

        #endregion
    }
}
