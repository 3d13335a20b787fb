/*
 * Reads documents together with how many files each one has. GetQuery groups a documents-to-files
 * join by every document column, and GetDefaultSort lists the highest ids first.
 */
using System.Collections.Generic;
using System.Data.Common;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
namespace Ellano.Platform.Files.Infos {
	public class Document:BaseInfo, IInfo {
		public long DocumentId { get; set; }
		public string DocumentName { get; set; }
		public string Description { get; set; }
		public long RefId { get; set; }
		public long FormPropertyId { get; set; }
		public List<DocumentFile> DocumentFiles { get; set; }
		public long FileProviderId { get; set; }

		public string __TableName {get {return "vw_ellanoforms_documentsinfo";}}
		
		#region TableQueriesData
		public override Select GetQuery() {
			// The final count column counts documentfileid values, which are null on rows where
			// the outer join found no file.
			var columns=new string[]{"ellanoforms_documents.documentid","ellanoforms_documents.documentname","ellanoforms_documents.refid","ellanoforms_documents.formpropertyid","ellanoforms_documents.versionguid","ellanoforms_documents.statusid","ellanoforms_documents.createddate","ellanoforms_documents.createdby","ellanoforms_documents.lastupdateddate","ellanoforms_documents.lastupdatedby","ellanoforms_documents.latid","ellanoforms_documents.lngid","ellanoforms_documents.sourceid","ellanoforms_documents.ownerid","ellanoforms_documents.remoteid","ellanoforms_documents.tenantid","count(ellanoforms_documentfiles.documentfileid) AS count"};
			// A left outer join keeps documents that have no files. A document with three files
			// yields three joined rows that count to 3, while a document with none yields a single
			// row that counts to 0.
			var query = new Select("ellanoforms_documents").Columns(columns).LeftOuterJoin("ellanoforms_documentfiles",Exp.EqColumns("ellanoforms_documents.documentid","ellanoforms_documentfiles.documentid") );
			// Every non-aggregated column in the select list must appear here, so a column added
			// above without being added to this list breaks the grouping.
			query = query.GroupBy(new string[]{"ellanoforms_documents.documentid","ellanoforms_documents.documentname","ellanoforms_documents.versionguid","ellanoforms_documents.refid","ellanoforms_documents.formpropertyid","ellanoforms_documents.statusid","ellanoforms_documents.createddate","ellanoforms_documents.createdby","ellanoforms_documents.lastupdateddate","ellanoforms_documents.lastupdatedby","ellanoforms_documents.latid","ellanoforms_documents.lngid","ellanoforms_documents.sourceid","ellanoforms_documents.ownerid","ellanoforms_documents.remoteid","ellanoforms_documents.tenantid"});
			
			return query;
		}

		public SortList GetDefaultSort() {
			var sorts=new SortList();
			
			 // Descending order lists the most recently numbered documents first.
			 sorts.Add(new Sort("DocumentId",Ellano.Data.Enums.SortOrder.Descending));
			return sorts;
		}
		#endregion
		
		#region IProperty
			public enum Property {
				DocumentId,
				DocumentName,
				RefId,
				FormPropertyId,
			}
		#endregion
	}
}
