/*
 * Maps a scheduler row with an int key that the database does not generate. Each row has a name, a
 * tenure amount with its type id, and a system name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	[Table("ellanoautomation_schedulers")]
	[Audit(false)]
	internal class SchedulerEntity : BaseEntity, IEntity<int>
	{
		/// <summary>
		/// DatabaseGeneratedOption.None means the SchedulerId value must be supplied on insert
		/// rather than assigned by the database.
		/// </summary>
		[Key]
		[Column("SchedulerId")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int __Id { get; set; } // SchedulerId
		[Required]
		public string SchedulerName { get; set; }
		[Required]
		public int Tenure { get; set; }
		[Required]
		public int TenureTypeId { get; set; }
		[Required]
		public string SystemName { get; set; }
		public string __PkColumn { get { return "SchedulerId"; } }
		public string __TableName { get { return "ellanoautomation_schedulers"; } }
		/// <summary>
		/// Overridden to false to agree with the non-generated key above; NotMapped keeps it from
		/// being treated as a column.
		/// </summary>
		[NotMapped]
		public override bool __IsIdentity => false;

		public bool IsTransient()
		{
			throw new NotImplementedException();
		}
	}
}
