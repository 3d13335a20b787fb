/*
 * Reads document types from ellanoforms_documenttypes. GetQuery names only the table, with no
 * column list, join or filter, and GetDefaultSort orders by documenttypeid ascending.
 */
using System.Data.Common;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
namespace Ellano.Platform.Files.Infos {
	public class DocumentType:BaseInfo,IInfo {
		/// <summary>
		/// This id is an int, as DocumentTypeId is on DocumentFile and DocumentFileEntity, while
		/// the other ids in these infos are long.
		/// </summary>
		public int DocumentTypeId { get; set; }
		public string DocumentTypeName { get; set; }
		public string DocumentGroup { get; set; }

		public string __TableName {get {return "ellanoforms_documenttypes";}}
		
		#region TableQueriesData
		public override Select GetQuery() {
			var query = new Select("ellanoforms_documenttypes");
			
			return query;
		}

		public SortList GetDefaultSort() {
			var sorts=new SortList();
			
			 sorts.Add(new Sort("documenttypeid",Ellano.Data.Enums.SortOrder.Ascending));
			return sorts;
		}
		#endregion
		
		#region IProperty
			public enum Property {
				DocumentTypeId,
				DocumentTypeName,
			}
		#endregion
	}
}
