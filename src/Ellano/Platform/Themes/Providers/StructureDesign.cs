/*
 * One layout block inside a portlet. It refers to its parent both by ParentId and by
 * parentuniqueid. Its position is given by drop order plus horizontal and vertical indexes. It
 * keeps separate width strings for desktop, tab and mobile, and holds the PortletWidgets placed
 * inside it.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Themes.Providers
{
    public class StructureDesign
    {
        public long StructureDesignId { get; set; }

        public long StructureId { get; set; }

        public string StructureName { get; set; }

        public long ParentId { get; set; }

        public string parentuniqueid { get; set; }

        public long PortletId { get; set; }

        public int DropOrderIndex { get; set; }
        public long StructureHIndex { get; set; }

        public long StructureVIndex { get; set; }

        public long StrctWidgetIndex { get; set; }

        public string StructureWidth { get; set; }
        public List<PortletWidget> PortletWidgets { get; set; }

        public string StructureTabWidth { get; set; }
        public string StructureMobileWidth { get; set; }
        public string StructureDesignName { get; set; }
        public string StructureCss { get; set; }

        public bool IsCarouselEnabled { get; set; }




    }
}
