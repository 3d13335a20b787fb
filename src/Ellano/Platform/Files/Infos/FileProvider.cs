/*
 * Reads file providers from ellanofiles_fileproviders, the table that FileProviderEntity maps. It
 * builds a query on that table alone and sorts the results by provider name.
 */
using System;
using System.Data.Common;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
namespace Ellano.Platform.Files.Infos {
	[Serializable()]
	public class FileProvider:BaseInfo,IInfo {
		public string ProviderName { get; set; }
		public string ControllerClass { get; set; }
		public string UniqueId { get; set; }
		public string Description { get; set; }
		public long FileProviderId { get; set; }

		public string __TableName {get {return "ellanofiles_fileproviders";}}
		
		#region TableQueriesData
		public override Select GetQuery() {
			// No column list, join or filter is added here.
			var query = new Select("ellanofiles_fileproviders");
			
			return query;
		}

		public SortList GetDefaultSort() {
			var sorts=new SortList();
			
			 // Ascending provider name lists the providers alphabetically rather than by id.
			 sorts.Add(new Sort("providername",Ellano.Data.Enums.SortOrder.Ascending));
			return sorts;
		}
		#endregion
		
		#region IProperty
			public enum Property {
				FileProviderId,
				ProviderName,
				ControllerClass,
				UniqueId,
			}
		#endregion
	}	
}
