/*
 * Maps one row of ellanofiles_fileproviders. The table name is given both by the Table attribute
 * and by __TableName, so the two must change together.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Ellano.Platform.Files.Entities {
	[Audit(false),Table("ellanofiles_fileproviders")]
	internal class FileProviderEntity:BaseEntity,IEntity<long> {
		/// <summary>
		/// The database assigns this identity value on insert and stores it in the FileProviderId
		/// column.
		/// </summary>
		[Column("FileProviderId"),Key,DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long __Id { get; set; }
		public string ProviderName { get; set; }
		public string ControllerClass { get; set; }
		public string UniqueId { get; set; }
		public string Description { get; set; }
		public string __PkColumn { get { return "FileProviderId"; } }
		public string __TableName {get {return "ellanofiles_fileproviders";}}
	}
}
