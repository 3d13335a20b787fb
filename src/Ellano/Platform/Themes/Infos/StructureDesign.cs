/*
 * Describes one placed cell of a layout structure, and builds the select that reads it. GetQuery
 * starts from ellano_structuredesigns and inner-joins ellano_structures on structureid. This puts
 * the structure's name and width alongside the cell's own indexes, widths, CSS and carousel flag.
 * GetDefaultSort orders by StructureDesignId ascending, and __TableName returns the design base
 * table.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

    /// <summary>
    /// One placed cell in a layout structure. It has parent, horizontal and vertical indexes, a
    /// widget index and widths for desktop, tablet and mobile.
    /// </summary>
    public class StructureDesign : BaseInfo, IInfo
    {
        #region Constructors

        public StructureDesign()
        {
        }

        #endregion

        public enum Property
        {
            StructureDesignId,
            StructureId,
            StructureIndex,
            ParentId,
            PortletId,
            strctWidgetIndex,
            DropOrderIndex,
            IsCarouselEnabled,
            StructureHIndex,
            StructureVIndex
        }

        #region Properties


        public long StructureDesignId { get; set; }

        public long StructureId { get; set; }

        /// <summary>
        /// Read straight from parentid on the design row, and the query joins nothing on it.
        /// </summary>
        public long ParentId { get; set; }

        public long PortletId { get; set; }

        /// <summary>
        /// Read through coalesce with 0, so a row stored with a null droporderindex reads back as
        /// 0, the same as a row stored with 0.
        /// </summary>
        public int DropOrderIndex { get; set; }

        /// <summary>
        /// Horizontal and vertical position of the cell, read straight from structurehindex and
        /// structurevindex.
        /// </summary>
        public long StructureHIndex { get; set; }
        public long StructureVIndex { get; set; }

        /// <summary>
        /// Read from strctwidgetindex with no coalesce, unlike DropOrderIndex.
        /// </summary>
        public long StrctWidgetIndex { get; set; }

        public string StructureWidth { get; set; }
        public string StructureMobileWidth { get; set; }

        public string StructureTabWidth { get; set; }

        public string StructureDesignName { get; set; }

        public string StructureCss { get; set; }

        public long InstalledAppId { get; set; }
        
        /// <summary>
        /// Read from iscarouselenabled on the design row.
        /// </summary>
        public bool IsCarouselEnabled { get; set; }

        /// <summary>
        /// Taken from the joined structure row, so every design that shares a StructureId reads the
        /// same name.
        /// </summary>
        public string StructureName { get; set; }

        #endregion     
        #region IInfo Properties

		public string __TableName
		{
			 get
			 {
				 // Names the design base table itself, the same table GetQuery selects from.
				 return "Ellano_StructureDesigns";
			 }
		}
        #endregion

        public SortList GetDefaultSort()
        {
            SortList sl = new SortList();
            // A single ascending sort on the design key.
            sl.Add(new Sort("StructureDesignId", SortOrder.Ascending));

            return sl;
        }
        /// <summary>
        /// The inner join drops any design whose structure row is missing.
        /// </summary>
        public override Select GetQuery()
        {
            // StructureWidth comes from the structure row, while the mobile and tablet widths come
            // from the design row itself.
            string[] columns = {
                                   "ellano_structuredesigns.structuredesignid",
                                   "ellano_structuredesigns.structureid",
                                   "ellano_structuredesigns.parentid",
                                   "ellano_structuredesigns.structurehindex",
                                   "ellano_structuredesigns.structurevindex",
                                   "ellano_structuredesigns.portletid",
                                   "coalesce(ellano_structuredesigns.droporderindex,0)as droporderindex",
                                   "ellano_structuredesigns.strctwidgetindex",
                                   "ellano_structuredesigns.structuremobilewidth", "ellano_structuredesigns.structuretabwidth",
                                   "ellano_structures.structurewidth",
                                   "ellano_structuredesigns.structuredesignname", "ellano_structuredesigns.structurecss",
                                   "ellano_structuredesigns.iscarouselenabled",
                                   "ellano_structures.structurename",
                               };

            // Both sides of the join use structureid, so a design whose StructureId matches
            // several structure rows would appear once for each match.
            Select qry =
                new Select("ellano_structuredesigns").
                    Columns(columns).
                    InnerJoin("ellano_structures",
                                      Exp.EqColumns("ellano_structuredesigns.structureid",
                                                    "ellano_structures.structureid"));

            return qry;
        }

    }
    #endregion  
}
