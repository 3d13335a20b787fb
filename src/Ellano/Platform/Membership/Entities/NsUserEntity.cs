/*
 * Maps rows of EllanoCmn_Users, the same table UserEntity uses, under a string key. It adds RefId
 * and TenantName, which UserEntity lacks.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Membership.Entities
{
    public class NsUserEntity : BaseEntity, IEntity<string>
    {

        /// <summary>
        /// This has no Key or Column attribute. The primary key column is named only through
        /// __PkColumn, as "UserId".
        /// </summary>
        public string __Id { get; set ; }

        public string UserId { get; set; }
        public string Cin { get; set; }
        public string UserName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string EllanoId { get; set; }
        public long DefaultTenantId { get; set; }
        public long RefId { get; set; }
        public string TenantName { get; set; }
        public string __PkColumn => "UserId";
        public string __TableName => "EllanoCmn_Users";

        /// <summary>
        /// NotMapped keeps this flag from being read as a column.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
