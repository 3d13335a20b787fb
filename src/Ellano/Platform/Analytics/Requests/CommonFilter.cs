/*
 * Carries the settings of a common filter tied to a portlet and portlet group. These are the data
 * list it reads, its control type, value and text columns, child, parent and cascading-parent
 * columns, a cascading value, an apply-for string, a parent value and a term string. It holds data
 * only and defines no validation.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System;
using Ellano.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class CommonFilter:BaseRequest
    {
        public long CommonFilterId { get; set; }

        public string CommonFilterName { get; set; }

        public long PortletId { get; set; }

        public long PortletGroupId { get; set; }

        public long DataListId { get; set; }

        public int ControlTypeId { get; set; }

        public string ValueColumn { get; set; }

        public string TextColumn { get; set; }

        public string ChildColumn { get; set; }

        public string ParentColumn { get; set; }

        public string CasCadingParentColumn { get; set; }

        public string CasCadingValue { get; set; }

        public string ApplyFor { get; set; }

        public long ParentValue { get; set; }

        public string term { get; set; }
    }
}
