/*
 * Maps a rule provider, which names an installed app by required id. It may also point at a
 * doctype, report, doc property and report column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	[Table("ellanoautomation_ruleproviders")]
	[Audit(false)]
	internal class RuleProviderEntity : BaseEntity, IEntity<long>
	{
		[Column("RuleProviderId")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long __Id { get; set; }
		[Required]
		public string RuleProviderName { get; set; }
		[Required]
		public long InstalledAppId { get; set; }
		/// <summary>
		/// These four links are optional non-nullable longs, so an unset one reads as 0; only
		/// RuleProviderName and InstalledAppId are Required.
		/// </summary>
		public long DoctypeId { get; set; }
		public long ReportId { get; set; }
		public long DocPropertyId { get; set; }
		public long ReportColumnId { get; set; }
		public string __PkColumn { get { return "RuleProviderId"; } }
		public string __TableName { get { return "ellanoautomation_ruleproviders"; } }

		public bool IsTransient()
		{
			throw new System.NotImplementedException();
		}
	}
}
