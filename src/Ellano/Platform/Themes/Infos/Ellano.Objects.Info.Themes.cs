/*
 * Five row types for theme data: background images, details views, display modes, layout settings
 * and layouts. Each pairs settable properties with a fixed table name, a default sort and a query
 * that selects every column of that table. Each call to GetDefaultSort or GetQuery builds a new
 * SortList or Select, so a caller can extend the result without affecting later calls. No state is
 * shared between the types or their instances. Each class writes its table name as a literal in
 * two places, so renaming a table means editing both.
 */
namespace Ellano.Platform.Themes.Infos
{
    using Ellano.Data.Enums;
    using Ellano.Data.Sorting;
    using Ellano.Data.Sql;
    using Ellano.Platform.Data;

    public class BackgroundImage : BaseInfo, Ellano.Platform.Data.IInfo
    {
        /// <summary>
        /// Lists member names for this row, including tenantid, which has no matching property on
        /// the class.
        /// </summary>
        public enum Property
        {
            BackgroundImageId,
            Thumbnail,
            IsDefault,
            tenantid
        }

        public long BackgroundImageId { get; set; }
        public string Thumbnail { get; set; }
        public bool IsDefault { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoThemes_BackgroundImages";
            }
        }

        /// <summary>
        /// Sorts on IsDefault alone, so rows with the same flag value have no order set by this
        /// sort.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var retVal = new SortList();

            retVal.Add(new Sort("IsDefault", SortOrder.Ascending));

            return retVal;
        }

        /// <summary>
        /// The table name here repeats the one in __TableName, and the two must stay identical for
        /// the query to read the same table.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select("EllanoThemes_BackgroundImages").AllColumns();
        }
    }
    
    public class DetailsView : BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            DetailsViewId,
            DetailsViewName
        }
        public long DetailsViewId { get; set; }
        public long DetailsViewIndex { get; set; }
        public string DetailsViewName { get; set; }
        public long SeriesId { get; set; }
        public string Description { get; set; }
        public string PreviewHtml { get; set; }
        public string DetailsViewHtml { get; set; }
        public string Thumbnail { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoThemes_DetailsViews";
            }
        }

        /// <summary>
        /// Descending order puts the highest DetailsViewId first, so a details view with id 12
        /// comes before one with id 3.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var retVal = new SortList();

            retVal.Add(new Sort("DetailsViewId", SortOrder.Descending));

            return retVal;
        }
        /// <summary>
        /// Selects every column, including the HTML fields PreviewHtml and DetailsViewHtml,
        /// whenever this query is used.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select("EllanoThemes_DetailsViews").AllColumns();
        }
    }
    
    public class DisplayMode : BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            DisplayModeId,
            DisplayModeName,
            StatusId
        }
        public long DisplayModeId { get; set; }
        public string DisplayModeName { get; set; }
    
        /// <summary>
        /// All colour values are plain strings, and nothing in this class checks their format.
        /// </summary>
        public string PrimaryColor { get; set; }
        public string TransparentPrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string HighlightColor { get; set; }
        public string PrimaryTextColor { get; set; }
        public string SecondaryTextColor { get; set; }
    
        public long PaletteId  { get; set; }
        public string HighlightTextColor  { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoThemes_DisplayModes";
            }
        }

        /// <summary>
        /// Ascending by DisplayModeId, so modes come back with the lowest id first.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var retVal = new SortList();

            retVal.Add(new Sort("DisplayModeId", SortOrder.Ascending));

            return retVal;
        }
        public override Select GetQuery()
        {
            return new Select("EllanoThemes_DisplayModes").AllColumns();
        }
    }

    public class LayoutSettings : BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            LayoutId,
            LayoutSettingId
        }
        /// <summary>
        /// LayoutId holds the id of a layout, while LayoutSettingId is this row's own key; several
        /// settings rows may share one LayoutId.
        /// </summary>
        public long LayoutSettingId { get; set; }
        public long LayoutId { get; set; }
        public string SettingValue { get; set; }
        public string LogoImageUrl { get; set; }
        public bool IsOverrideLogo { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoThemes_LayoutSettings";
            }
        }

        /// <summary>
        /// Ordering by LayoutSettingId rather than LayoutId means settings for different layouts
        /// can interleave in the default order.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var retVal = new SortList();

            retVal.Add(new Sort("LayoutSettingId", SortOrder.Ascending));

            return retVal;
        }
        public override Select GetQuery()
        {
            return new Select("EllanoThemes_LayoutSettings").AllColumns();
        }
    }
    
    public class LayoutTheme : BaseInfo, Ellano.Platform.Data.IInfo
    {
        public enum Property
        {
            LayoutId,
            LayoutName
        }
        public long LayoutId { get; set; }
        public long LayoutIndex { get; set; }
        public string LayoutName { get; set; }
        public long SeriesId { get; set; }
        public string Description { get; set; }
        public string PreviewHtml { get; set; }
        public string Thumbnail { get; set; }
        public string AppendTo { get; set; }
        public string __TableName
        {
            get
            {
                return "EllanoThemes_Layouts";
            }
        }

        /// <summary>
        /// Descending by LayoutId, matching DetailsView, so the highest-numbered layout is listed
        /// first.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var retVal = new SortList();

            retVal.Add(new Sort("LayoutId", SortOrder.Descending));

            return retVal;
        }
        public override Select GetQuery()
        {
            return new Select("EllanoThemes_Layouts").AllColumns();
        }
    }
}
