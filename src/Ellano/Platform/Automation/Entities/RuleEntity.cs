/*
 * Maps an automation rule with a DataAnnotations identity key. It holds a scheduler id, a start
 * date and an optional end date, and an iteration limit with a count of runs so far. Provider,
 * mode and owner ids, SQL filter text and a flow string complete the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	[Table("ellanoautomation_rules")]
	[Audit(false)]
	internal class RuleEntity : BaseEntity, IEntity<long>
	{
		[Column("RuleId")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long __Id { get; set; }
		[Required]
		public string RuleName { get; set; }
		public string Notes { get; set; }
		[Required]
		public int SchedulerId { get; set; }
		public DateTime StartDate { get; set; }
		/// <summary>
		/// Only EndDate is nullable here, so a rule can lack an end while StartDate and
		/// NextScheduleDate always hold a value.
		/// </summary>
		public DateTime? EndDate { get; set; }
		public string SqlWhere { get; set; }
		public string SqlWhereJson { get; set; }
		/// <summary>
		/// As a nullable int, Iterations is the only Required value field here whose check can
		/// actually fail, when it is null.
		/// </summary>
		[Required]
		public int? Iterations { get; set; }
		[Required]
		public int ExecutedCount { get; set; }
		[Required]
		public int RuleTypeId { get; set; }
		public DateTime NextScheduleDate { get; set; }
		public string RuleFlow { get; set; }
		public long RuleProviderId { get; set; }
		public int AutomationModeId { get; set; }
		public long IdentityUserId { get; set; }

		public string __PkColumn { get { return "RuleId"; } }
		public string __TableName { get { return "ellanoautomation_rules"; } }
		public bool IsTransient()
		{
			throw new System.NotImplementedException();
		}
		/// <summary>
		/// NotMapped keeps this out of the table, and each read builds a new list containing only
		/// "CreatedBy", so changes to the returned list are lost.
		/// </summary>
		[NotMapped]
		public List<string> ContactColumns => new List<string> { "CreatedBy" };
	}
}
