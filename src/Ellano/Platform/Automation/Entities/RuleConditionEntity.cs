/*
 * Maps one rule condition, which compares PropertyName by OperatorId against FromValue and an
 * optional ToValue. Each condition belongs to both a rule and a rule action.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	/// <summary>
	/// The mixed-case table name is repeated in __TableName, so both must change together.
	/// </summary>
	[Table("ellanoAutomation_ruleconditions")]
	[Audit(false)]
	internal class RuleConditionEntity : BaseEntity, IEntity<long>
	{
		[Column("RuleConditionId")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long __Id { get; set; }
		[Required]
		public long RuleId { get; set; }
		[Required]
		public string PropertyName { get; set; }
		[Required]
		public long OperatorId { get; set; }
		public string FromValue { get; set; }
		public string ToValue { get; set; }
		/// <summary>
		/// Required on a bool never fails validation, since false is a value; RuleActionId behaves
		/// the same way as a long.
		/// </summary>
		[Required]
		public bool IsAny { get; set; }
		[Required]
		public long RuleActionId { get; set; }
		public string __PkColumn { get { return "RuleConditionId"; } }
		public string __TableName { get { return "ellanoAutomation_ruleconditions"; } }

		public bool IsTransient()
		{
			throw new System.NotImplementedException();
		}
	}
}
