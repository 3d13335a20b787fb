/*
 * Reads document files together with their document and document type. GetQuery joins three tables
 * but leaves out the file content column, and GetDefaultSort orders by documentfileid ascending;
 * DocumentFileData repeats this query with the content added.
 */
using System.Data.Common;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
namespace Ellano.Platform.Files.Infos {
	public class DocumentFile:BaseInfo,IInfo {
		public long DocumentFileId { get; set; }
		public long DocumentId { get; set; }
		public string DocumentName { get; set; }
        public string DocumentFileName { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentTypeName { get; set; }
        public string DocumentFilePath { get; set; }
        public string DocumentFileImage { get; set; }
        public string DocumentGroup { get; set; }
		public string FileType { get; set; }
		/// <summary>
		/// Declared as a string to match the base64 text that DocumentFileData selects; the query
		/// in this class does not select it.
		/// </summary>
		public string FileData { get; set; }
		public long RefId { get; set; }
		public string FileTitle { get; set; }
		public long FileProviderId { get; set; }
		public long SourceFileId { get; set; }
		public string TxtFilePath { get; set; }

		public string __TableName {get {return "vw_ellanoforms_documentfilesinfo";}}
		
		#region TableQueriesData
		public override Select GetQuery() {
			// Document name, refid and formpropertyid come from the parent document row, and type
			// name and group come from the document type row. Filedata is not selected, so listing
			// files does not carry their content.
			var columns=new string[]{"ellanoforms_documentfiles.documentfileid","ellanoforms_documentfiles.documentid","ellanoforms_documents.documentname","ellanoforms_documents.refid","ellanoforms_documents.formpropertyid","ellanoforms_documentfiles.documentfilename","ellanoforms_documentfiles.documenttypeid","ellanoforms_documenttypes.documenttypename","ellanoforms_documentfiles.documentfilepath","ellanoforms_documentfiles.versionguid","ellanoforms_documenttypes.documentgroup","ellanoforms_documentfiles.statusid","ellanoforms_documentfiles.createddate","ellanoforms_documentfiles.createdby","ellanoforms_documentfiles.lastupdateddate","ellanoforms_documentfiles.lastupdatedby","ellanoforms_documentfiles.latid","ellanoforms_documentfiles.lngid","ellanoforms_documentfiles.sourceid","ellanoforms_documentfiles.ownerid","ellanoforms_documentfiles.remoteid","ellanoforms_documentfiles.tenantid","ellanoforms_documentfiles.filetype","ellanoforms_documentfiles.sourcefileid","ellanoforms_documentfiles.fileproviderid","ellanoforms_documentfiles.txtfilepath","ellanoforms_documentfiles.filetitle"};
			// Both joins are inner joins, so a file whose type id or document id has no matching
			// row is left out of the results.
			var query = new Select("ellanoforms_documentfiles").Columns(columns)
			                .InnerJoin("ellanoforms_documenttypes",Exp.EqColumns("ellanoforms_documentfiles.documenttypeid","ellanoforms_documenttypes.documenttypeid") )
			                .InnerJoin("ellanoforms_documents",Exp.EqColumns("ellanoforms_documentfiles.documentid","ellanoforms_documents.documentid") );
			
			return query;
		}

		public SortList GetDefaultSort() {
			var sorts=new SortList();
			
			 sorts.Add(new Sort("documentfileid",Ellano.Data.Enums.SortOrder.Ascending));
			return sorts;
		}
		#endregion
		
		#region IProperty
			public enum Property {
				DocumentFileId,
				DocumentId,
				DocumentFileName,
				DocumentTypeId,
				VersionGuid,
				FileData,
				RefId,
				SourceFileId,
			}
		#endregion
	}
}
