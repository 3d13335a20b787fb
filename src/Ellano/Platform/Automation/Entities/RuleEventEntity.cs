/*
 * Maps one event attached to a rule, tying a RuleId and EventId to an optional column name, rule
 * action and event group.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	[Table("ellanoautomation_ruleevents")]
	[Audit(false)]
	internal class RuleEventEntity : BaseEntity, IEntity<long>
	{
		[Column("RuleEventId")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long __Id { get; set; }
		[Required]
		public long RuleId { get; set; }
		[Required]
		public long EventId { get; set; }
		public string EventColumnName { get; set; }
		/// <summary>
		/// Neither id is Required, and as non-nullable longs an unset link reads as 0.
		/// </summary>
		public long RuleActionId { get; set; }
		public long EventGroupId { get; set; }
		public string __PkColumn { get { return "RuleEventId"; } }
		public string __TableName { get { return "ellanoautomation_ruleevents"; } }

		public bool IsTransient()
		{
			throw new System.NotImplementedException();
		}
	}
}
