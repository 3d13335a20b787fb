/*
 * Describes a shared filter as plain auto-properties: the portlet, portlet group and data list it
 * relates to, each kept as both an id and a name or unique id, plus the column names used for
 * values, text and parent/child links.
 */
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DataSources.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Analytics.Providers
{
    public class CommonFilter
    {
        public long CommonFilterId { get; set; }
        public string CommonFilterName { get; set; }

        public long PortletId { get; set; }
        public string PortletName { get; set; }

        public long PortletGroupId { get; set; }
        public string PortletGroupName { get; set; }

        public long DataListId { get; set; }
        public string DataListUniqueId { get; set; }

        public string ValueColumn { get; set; }
        public string TextColumn { get; set; }
        public string ParentColumn { get; set; }
        public string ChildColumn { get; set; }       
        public string ApplyFor { get; set; }

        public string CascadingParentColumn { get; set; }
        public long ParentValue { get; set; }

        public int ControlTypeId { get; set; }

        /// <summary>
        /// Both of these start null, since nothing in this class creates them, so a reader must
        /// check them before iterating.
        /// </summary>
        public List<CommonFilterColumn> CommonFilterColumns { get; set; }
        public DataList DataList { get; set; }
    }
}
