/*
 * Maps one action of a rule to the rule-actions table, tied to its rule by RuleId and carrying an
 * ActionId. The generic String and BString slots, user lists, SQL filter text, stage ids and
 * timing values hold its settings. It also carries links to parent, result, event and notification
 * records.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	[Table("ellanoautomation_ruleactions")]
	[Audit(false)]
	internal class RuleActionEntity : BaseEntity, IEntity<long>
	{
		[Column("RuleActionId")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long __Id { get; set; }
		/// <summary>
		/// Required on a non-nullable long never fails validation, because an unset value is 0
		/// rather than null; the same holds for ActionId.
		/// </summary>
		[Required]
		public long RuleId { get; set; }
		[Required]
		public long ActionId { get; set; }
		public string String1 { get; set; }
		public string String2 { get; set; }
		public string String3 { get; set; }
		/// <summary>
		/// Despite its name this slot holds a long, so it defaults to 0 when unset.
		/// </summary>
		public long String4 { get; set; }
		public string String5 { get; set; }
		public string String6 { get; set; }
		/// <summary>
		/// Despite its name this slot holds a bool, so it defaults to false when unset.
		/// </summary>
		public bool String7 { get; set; }
		public string BString1 { get; set; }
		public string BString2 { get; set; }
		public string BString3 { get; set; }
		public string BString4 { get; set; }
		public string BString5 { get; set; }
		public string BString6 { get; set; }
		public string BString7 { get; set; }
		public string BString8 { get; set; }
		public string BString9 { get; set; }
		public string BString10 { get; set; }
		public string BString11 { get; set; }
		public string BString12 { get; set; }
		public string BString13 { get; set; }
		public string RuleActionName { get; set; }
		public string Users { get; set; }
		public string SecondaryUsers { get; set; }
		/// <summary>
		/// SqlWhere and SqlWhereJson are separate strings, and nothing in this class derives one
		/// from the other.
		/// </summary>
		public string SqlWhere { get; set; }
		public string SqlWhereJson { get; set; }
		public int MaxResTime { get; set; }
		/// <summary>
		/// Stage, action and group ids below are non-nullable longs, so an unset link reads as 0
		/// rather than null.
		/// </summary>
		public long RejectStageId { get; set; }
		public long ApproveStageId { get; set; }
		public bool IsFollowerRequired { get; set; }
		public int DelayTime { get; set; }
		public long ResultActionId { get; set; }
		/// <summary>
		/// ParentActionId and IsParent are set independently; no code here keeps them consistent.
		/// </summary>
		public long ParentActionId { get; set; }
		public int ExecuteStatusId { get; set; }
		public string ResultActionName { get; set; }
		public long EventGroupId { get; set; }
		public long RuleEventId { get; set; }
		public long ExternalReportId { get; set; }
		public long ExternalReportColumnId { get; set; }
		public long ProviderColumnId { get; set; }
		public bool IsParent { get; set; }
		public long FromStage { get; set; }
		public long ToStage { get; set; }
		public long NotificationGroupId { get; set; }
		/// <summary>
		/// These must match the Table and Column attribute values above.
		/// </summary>
		public string __PkColumn { get { return "RuleActionId"; } }
		public string __TableName { get { return "ellanoautomation_ruleactions"; } }

		public bool IsTransient()
		{
			throw new NotImplementedException();
		}
	}
}
