/*
 * Maps rows of the ellano_colors table. GetQuery selects the whole table with no column list or
 * filter, and GetDefaultSort orders rows by colorid ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;


namespace Ellano.Platform.Navigation.Infos
{
	public class Color: BaseInfo, IInfo
	{
			
		public  long ColorId { get; set; }
		public  string ColorName { get; set; }
		public string ColorCode { get; set; }
		public string Background { get; set; }

		public SortList GetDefaultSort()
			{
				var sortList = new SortList();       
				       
				
				// The sort key is the lowercase column name written out directly, because the
				// Property enum has no ColorId member.
				sortList.Add(new Sort("colorid", SortOrder.Asc));
				return sortList;
			}
		public override Select GetQuery()
			{ 			
				return new Select("ellano_colors");			
			}

		public string __TableName
			{
			  get
			  {
				return "ellano_colors";
			  }
			}



		public enum Property
			{
				Color,
				ColorCode,
				Background,
				ColorName,
			}
	}   


} 
