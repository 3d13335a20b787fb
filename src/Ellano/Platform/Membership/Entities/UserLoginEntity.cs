/*
 * Maps a login record in Ellano_UserLogins: a generated id, the login date and a contact id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Membership.Entities
{
	[Serializable()]
	[Table("Ellano_UserLogins")]
    [Ellano.Platform.Data.Audit(false)]
    public class UserLoginEntity : BaseEntity, IEntity<long>
	{
		/// <summary>
		/// The database generates the id, so a new record is built without one.
		/// </summary>
		[Key()]
		[DatabaseGeneratedAttribute(DatabaseGeneratedOption.Identity)]
		[Column("UserLoginId")]
		public long __Id { get; set; }

		[Required]
		public DateTime LoginDate { get; set; }

        /// <summary>
        /// Required makes ContactId mandatory, but a long always has a value, so 0 also passes.
        /// </summary>
        [Required]
        public long ContactId { get; set; }

        public string __TableName => "Ellano_UserLogins";
        public string __PkColumn => "UserLoginId";
	}
}
