/*
 * Places a widget inside a portlet, with an index, height, CSS and a collapse flag. Visibility
 * comes from role and stage lists together with a ViewAll flag. StrctWidgetIndex has the same name
 * as a field on StructureDesign.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Providers
{
    public class PortletWidget : BaseProvider
    {
        public string WidgetName { get; set; }
        public string PortletName { get; set; }
        public int Index { get; set; }
        public bool ViewAll { get; set; }
        public UniqueKey WidgetUniqueKey { get; set; }
        public List<WidgetRole> WidgetRoles { get; set; }
        public List<WidgetStage> WidgetStages { get; set; }

        public long StrctWidgetIndex { get; set; }
        public long PortletWidgetHeight { get; set; }

        public bool IsCollapse { get; set; }

        public string PortletWidgetCss { get; set; }
    }
}
