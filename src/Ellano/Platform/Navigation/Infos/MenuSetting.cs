/*
 * Pairs a group id with the list of portlet ids that belong to it. It overrides no query and sorts
 * by the literal column key "GroupId" ascending.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Enums;
using Ellano.Platform.Utilities;
using Ellano.Helpers.JsonHelper;

namespace Ellano.Platform.Navigation.Infos
{
	public class MenuSetting: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long GroupId {get; set;}

		/// <summary>
		/// With no initializer, this list is null until a caller assigns it.
		/// </summary>
		public List<long> PortletIds {get; set;}
		#endregion

		public string __TableName {
			get { return ""; }
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			sort.Add(new Sort("GroupId", SortOrder.Ascending));

			return sort;
		}

		public MenuSetting()
		{
		}
	}
}
