/*
 * Holds one label/value row of a details widget, tied to it by DetailWidgetId. GetQuery reads all
 * of ellano_detailswidgetproperties, and GetDefaultSort orders rows by propertyindex, so a
 * widget's properties come back in PropertyIndex order.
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
	/// Marked Serializable so it can travel inside a DetailsWidget's DetailsWidgetProperties list
	/// when that object is serialized.
	/// </summary>
	[Serializable]

	public class DetailsWidgetProperty : BaseInfo, IInfo
	{
			

		public long DetailsWidgetPropertyId {get; set;}
		public long DetailWidgetId {get; set;}
		public string Label {get; set;}
		public string Value {get; set;}
		public long PropertyIndex { get; set; }
		public string HyperLink {get; set;}
		public int ConverterType {get;set;}
		public string ConverterValue	{get;set;}

		public string __TableName
		{
		  get
		  {
			return "ellano_detailswidgetproperties";
		  }
		}


		public override Select GetQuery()
		{
			return new Select("ellano_detailswidgetproperties"); 
		} 
		
		public SortList GetDefaultSort()
		{
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("propertyindex", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	public enum Property
		{
			DetailsWidgetPropertyId,
			DetailWidgetId,
			Label,
			Value,
			VersionGuid
		}
	} 
}
