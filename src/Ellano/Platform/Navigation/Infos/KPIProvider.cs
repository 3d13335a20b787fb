/*
 * Holds a KPI provider record with a name, a label, a class, query text and that query's
 * parameters. It names its table and sorts by KPIProviderId ascending, but defines no GetQuery of
 * its own.
 */
using System;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;


namespace Ellano.Platform.Navigation.Infos
{
	/// <summary>
	/// Lets instances pass through the .NET serializers that require this attribute.
	/// </summary>
	[Serializable]

	public class KPIProvider : BaseInfo, IInfo
	{
			

		public long KPIProviderId {get; set;}
		public string KPIProviderName {get; set;}
		public string Label {get; set;}
		public string Query {get; set;}
		public string QueryParameters {get; set;}
		public string Class {get; set;}

		public string __TableName
		{
		  get
		  {
			return "EllanoNavigation_KPIProvider";
		  }
		}


		public SortList GetDefaultSort()
		{
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("KPIProviderId", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	public enum Property
		{
			KPIProviderId,
			Query,
			Label,
			KPIProviderName,
			
		}
	} 
}
