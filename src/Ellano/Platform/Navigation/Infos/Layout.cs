/*
 * Holds a layout row from the layout info view, which also carries the page id, title and system
 * name, the roles and users text, the name of the last updater, and a row status. It defines no
 * GetQuery of its own and sorts by LayoutName ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;


namespace Ellano.Platform.Navigation.Infos
{
	public class Layout : BaseInfo, IInfo
	{
			
		
		/// <summary>
		/// LayoutId and PageId are decimal where the other infos here use long ids, so comparing
		/// them with long values needs a conversion.
		/// </summary>
		public decimal LayoutId {get; set;}
		public string LayoutName {get; set;}
		public decimal PageId {get; set;}
		public string PageTitle {get; set;}
		public string PageSystemName {get; set;}
		public string Roles {get; set;}
		public string Users {get; set;}
		public string LastUpdateByName { get; set; }
		public RowStatus Status { get; set; }



		public string __TableName
		{
		  get
		  {
			return "vw_Ellano_Navigation_LayoutInfo";
		  }
		}


		public SortList GetDefaultSort()
		{
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("LayoutName", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	public enum Property
		{
			LayoutId,
			LayoutName,
			PageId,
			PageTitle,
			PageSystemName,
			CreatedDate,
			CreatedBy,
			CreatedByName,
			StatusId,
			Roles,
			Users,
			LastUpdatedBy,
			LastUpdateByName,
			LastUpdatedDate,
			Status

		}
	} 
}
