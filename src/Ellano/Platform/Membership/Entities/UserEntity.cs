/*
 * Maps the EllanoCmn_Users table with a long key that the database generates. It holds contact
 * fields, tenant, theme and display settings, a login switch and a FromDate to ToDate range.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using BCrypt.Net;
using Ellano.Platform.Data;

namespace Ellano.Platform.Membership.Entities
{
	/// <summary>
	/// Audit(false) is set here as on the other membership entities.
	/// </summary>
	[Ellano.Platform.Data.Audit(false)]
	public class UserEntity : BaseEntity, IEntity<long>
	{
		/// <summary>
		/// The identity option and the true __IsIdentity below together leave the UserId for the
		/// database to assign on insert.
		/// </summary>
		[Key()]
		[DatabaseGeneratedAttribute(DatabaseGeneratedOption.Identity)]
		[Column("UserId")]
		public long __Id { get; set; }
		public string Cin { get; set; }
		public string UserName { get; set; }
		public string PhoneNumber { get; set; }
		public string EmailAddress { get; set; }
		public int TitleId { get; set; }
		public string EllanoId { get; set; }
		public DateTime JoinDate { get; set; }
		public string PhotoUrl { get; set; }
		public long DefaultTenantId { get; set; }
		public bool LoginEnabled { get; set; }
		public long InstalledAppId { get; set; }
		public long ThemeId { get; set; }
		public long DisplayModeId { get; set; }
		public DateTime FromDate { get; set; }
		public DateTime ToDate { get; set; }
		public int DefaultFilterColumn { get; set; }
		/// <summary>
		/// There is no Table attribute, so the table name comes only from __TableName.
		/// </summary>
		public string __PkColumn { get { return "UserId"; } }
		public string __TableName => "EllanoCmn_Users";
		[NotMapped]
		public override bool __IsIdentity => true;
	}
}
