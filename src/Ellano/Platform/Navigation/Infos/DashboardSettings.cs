/*
 * Holds a group id together with a list of dashboard ids. Unlike the other infos here it does not
 * list IInfo and declares no query, and its default sort is on GroupId ascending.
 */
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;


namespace Ellano.Platform.Navigation.Infos
{
	public class DashboardSettings : BaseInfo
	{
			
		public long GroupId {get; set;}
		public List<long> DashboardIds {get; set;}

		public string __TableName
		{
		  get
		  {
			return "";
		  }
		}

		public SortList GetDefaultSort()
		{
			SortList sortList = new SortList();
			
					
			/*Start*/

		sortList.Add(new Sort("GroupId", SortOrder.Asc));

		/*End*/
			return sortList;
		}
	} 
}
