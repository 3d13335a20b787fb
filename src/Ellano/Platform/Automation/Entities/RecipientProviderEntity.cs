/*
 * Maps a recipient provider row through DataAnnotations. __Id is the identity key stored in
 * RecipientProviderId, while RecipientName, SystemName and AssemblyName are required strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	[Table("ellanoautomation_recipientproviders")]
	[Audit(false)]
	internal class RecipientProviderEntity : BaseEntity, IEntity<long>
	{
		/// <summary>
		/// The Column attribute and __PkColumn both name RecipientProviderId, so renaming the key
		/// means changing both.
		/// </summary>
		[Column("RecipientProviderId")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long __Id { get; set; }
		[Required]
		public string RecipientName { get; set; }
		[Required]
		public string SystemName { get; set; }
		[Required]
		public string AssemblyName { get; set; }
		public long ReportId { get; set; }
		public string ColumnName { get; set; }
		public string DisplayName { get; set; }
		public string IdColumn { get; set; }
		public string ValueColumn { get; set; }
		/// <summary>
		/// These strings repeat the Table and Column attribute values and must be kept equal to
		/// them by hand.
		/// </summary>
		public string __PkColumn { get { return "RecipientProviderId"; } }
		public string __TableName { get { return "ellanoautomation_recipientproviders"; } }

		public bool IsTransient()
		{
			throw new System.NotImplementedException();
		}
	}
}
