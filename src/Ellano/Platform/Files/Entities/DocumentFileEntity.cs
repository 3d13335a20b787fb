/*
 * Maps one row of EllanoForms_DocumentFiles, a file that belongs to a document through DocumentId.
 * Auditing is off, and the key is held in the DocumentFileId column.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;

namespace Ellano.Platform.Files.Entities {
	[Audit(false)]
	internal class DocumentFileEntity:BaseEntity,IEntity<long> {
		public long __Id { get; set; }
		public long DocumentId { get; set; }
		public string DocumentFileName { get; set; }
		public string DocumentFilePath { get; set; }
		public int DocumentTypeId { get; set; }
		/// <summary>
		/// Holds the raw file content as bytes. DocumentFileData reads the filedata column of this
		/// table back as base64 text instead.
		/// </summary>
		public byte[] FileData { get; set; }
		public string FileType { get; set; }
		public string FileTitle { get; set; }
		public string TxtFilePath { get; set; }
		public long FileProviderId { get; set; }
		public long SourceFileId { get; set; }

		public string __TableName { get { return "EllanoForms_DocumentFiles"; } }

		public string __PkColumn { get { return "DocumentFileId"; } }
	}
}
