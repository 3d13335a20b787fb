/*
 * Holds a layout template's name, image URL and template URL, read from the layout template info
 * view. It defines no GetQuery of its own and orders rows by LayoutTemplateName ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;


namespace Ellano.Platform.Navigation.Infos
{
	public class LayoutTemplate : BaseInfo, IInfo
	{
			

		public long LayoutTemplateId {get; set;}
		public string LayoutTemplateName {get; set;}
		public string LayoutImgUrl {get; set;}
		public string LayoutTemplateUrl {get; set;}

		public string __TableName
		{
		  get
		  {
			return "vw_EllanoNavigation_LayoutTemplateInfo";
		  }
		}


		public SortList GetDefaultSort()
		{
			SortList sortList = new SortList();
			
		/*Start*/

		sortList.Add(new Sort("LayoutTemplateName", SortOrder.Asc));

		/*End*/
			return sortList;
		}


	public enum Property
		{
			LayoutTemplateId,
			LayoutTemplateName,
			LayoutImgUrl,
			LayoutTemplateUrl
			
		}
	} 
}
