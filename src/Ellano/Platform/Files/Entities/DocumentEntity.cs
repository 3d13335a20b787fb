/*
 * Maps one row of EllanoForms_Documents, with auditing turned off. The table and key column come
 * from __TableName and __PkColumn rather than from attributes, unlike FileProviderEntity.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
namespace Ellano.Platform.Files.Entities {
	[Audit(false)]
	public class DocumentEntity:BaseEntity,IEntity<long> {
		public long __Id { get; set; }
		public string DocumentName { get; set; }
		public long RefId { get; set; }
		public long FormPropertyId { get; set; }
		public long FileProviderId{get;set;}

		public string __TableName { get { return "EllanoForms_Documents"; } }

		/// <summary>
		/// __Id is stored in the DocumentId column of EllanoForms_Documents.
		/// </summary>
		public string __PkColumn { get { return "DocumentId"; } }
	}
}
