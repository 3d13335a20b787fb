/*
 * Maps the internal role table, whose rows hold a role name, an admin flag and a description. The
 * key is supplied by the caller and is not generated by the database.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Membership.Entities
{
	/// <summary>
	/// Entity type for the InternalRole table.
	/// </summary>
	[Serializable()]
	[Table("ellanopermissions_internalroles")]
    [Ellano.Platform.Data.Audit(false)]
    public class InternalRoleEntity : BaseEntity, IEntity<long>
	{
		/// <summary>
		/// DatabaseGeneratedOption.None and the false __IsIdentity below both mean an insert must
		/// carry an InternalRoleId already set.
		/// </summary>
		[Key()]
		[DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
		[Column("InternalRoleId")]
		public long __Id { get; set; }
		[Required]
		public string InternalRoleName { get; set; }
		public bool IsAdminRole { get; set; }
		public string Description { get; set; }
		public string __PkColumn { get { return "InternalRoleId"; } }
		public string __TableName => "ellanopermissions_internalroles";
		public override bool __IsIdentity => false;
	}
}
