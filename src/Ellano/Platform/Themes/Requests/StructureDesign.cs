namespace Ellano.Platform.Themes.Requests
{
    using System;
    using System.Collections.Generic;
    using Ellano.Platform.Data;

    /// <summary>
    /// StructureDesign class
    /// </summary>
    [Serializable]
    public class StructureDesign : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets StructureDesignId
        /// </summary>
        public long StructureDesignId { get; set; }

        /// <summary>
        /// Gets or sets StructureId
        /// </summary>
        public long StructureId { get; set; }

        /// <summary>
        /// Gets or sets ParentId
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// Gets or sets PortletId
        /// </summary>
        public long PortletId { get; set; }

        /// <summary>
        /// Gets or sets DropOrderIndex
        /// </summary>
        public int DropOrderIndex { get; set; }
        
        /// <summary>
        /// Gets or sets StructureHIndex
        /// </summary>
        public long StructureHIndex { get; set; }

        /// <summary>
        /// Gets or sets StructureVIndex
        /// </summary>
        public long StructureVIndex { get; set; }

        /// <summary>
        /// Gets or sets StrctWidgetIndex
        /// </summary>
        public long StrctWidgetIndex { get; set; }

        /// <summary>
        /// Gets or sets ParentIndex
        /// </summary>
        public long ParentIndex { get; set; }

        /// <summary>
        /// Gets or sets Parent Unique Id
        /// </summary>
        public string Parentuniqueid { get; set; }

        /// <summary>
        /// Gets or sets PortletWidgets
        /// </summary>
        public List<PortletWidget> PortletWidgets { get; set; }

        /// <summary>
        /// Gets or sets StructureWidth
        /// </summary>
        public string StructureWidth { get; set; }

        /// <summary>
        /// Gets or sets StructureMobileWidth
        /// </summary>
        public string StructureMobileWidth { get; set; }

        /// <summary>
        /// Gets or sets StructureTabWidth
        /// </summary>
        public string StructureTabWidth { get; set; }

        /// <summary>
        /// Gets or sets StructureDesignName
        /// </summary>
        public string StructureDesignName { get; set; }

        /// <summary>
        /// Gets or sets StructureCss
        /// </summary>
        public string StructureCss { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsCarouselEnabled 
        /// </summary>
        public bool IsCarouselEnabled { get; set; }

        /// <summary>
        /// Gets or sets InstalledAppId 
        /// </summary>
        public long InstalledAppId { get; set; }
    }
}
