/*
 * Describes a theme record together with its layout, details view, background image and layout
 * settings. GetQuery builds the SQL select that gathers these by joining the themes table to four
 * related tables. GetDefaultSort orders results by ThemeId ascending. __TableName returns a fixed
 * view name, which is not the table the query starts from.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Infos
{
    public class Theme : BaseInfo, IInfo
    {
        /// <summary>
        /// ThemeId is written in property casing, while tenantid matches the lowercase column name
        /// used in GetQuery.
        /// </summary>
        public enum Property
        {
            ThemeId,
            tenantid
        }

        public long ThemeId { get; set; }
        public string ThemeName { get; set; }
        public long LayoutId { get; set; }
        public long DetailsViewId { get; set; }
        public long BackgroundImageId { get; set; }
        public string Thumbnail { get; set; }
        public long DisplayModeId { get; set; }
        public string DisplayModeName { get; set; }
        public string PrimaryColor { get; set; }
        public string TransparentPrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string HighlightColor { get; set; }
        public string PrimaryTextColor { get; set; }
        public string SecondaryTextColor { get; set; }
        public string DetailsViewName { get; set; }
        public string DetailsViewHtml { get; set; }
        public int DetailsViewIndex { get; set; }
        public string LayoutName { get; set; }
        public int LayoutIndex { get; set; }
        public string LayoutSettings { get; set; }
        public string LogoImageUrl { get; set; }
        public bool IsOverrideLogo { get; set; }
        public bool IsDefault { get; set; }
        public bool IsStructEnable { get; set; }
        public long PaletteId { get; set; }
        public string HighlightTextColor { get; set; }

        /// <summary>
        /// Fixed name of a database view, kept separate from the ellanothemes_themes table that
        /// GetQuery selects from.
        /// </summary>
        public string __TableName { get { return "Vw_EllanoThemes_ThemesInfo"; } }

        /// <summary>
        /// With no other sort given, results come back in rising ThemeId order, for example 3, 7,
        /// 12.
        /// </summary>
        public SortList GetDefaultSort() { return new SortList { new Sort("ThemeId", SortOrder.Asc) }; }

        public override Select GetQuery()
        {
            // Alongside the theme's own and audit columns, this pulls names and indexes from the
            // layout and details view, plus the background thumbnail. The settingvalue column is
            // aliased to layoutsettings. The case expression turns a missing isoverridelogo, such
            // as when no settings row joined, into false, so the boolean always gets a value.
            var query = new string[] {
                "ellanothemes_themes.themeid", "ellanothemes_themes.themename", "ellanothemes_themes.layoutid", "ellanothemes_themes.detailsviewid",
                "ellanothemes_themes.backgroundimageid", "ellanothemes_themes.createdby", "ellanothemes_themes.tenantid", "ellanothemes_themes.versionguid",
                "ellanothemes_themes.statusid", "ellanothemes_themes.createddate", "ellanothemes_themes.lastupdateddate", "ellanothemes_themes.lastupdatedby",
                "ellanothemes_themes.latid", "ellanothemes_themes.lngid", "ellanothemes_themes.ownerid", "ellanothemes_themes.remoteid", "ellanothemes_themes.sourceid",
                "ellanothemes_themes.ipaddress", "ellanothemes_themes.deviceid", "ellanothemes_themes.installedappid", "ellanothemes_layouts.layoutname",
                "ellanothemes_layouts.layoutindex", "ellanothemes_layouts.isstructenable", "ellanothemes_detailsviews.detailsviewhtml", "ellanothemes_detailsviews.detailsviewname", "ellanothemes_detailsviews.detailsviewindex", "ellanothemes_backgroundimages.thumbnail",
                "ellanothemes_layoutsettings.settingvalue as layoutsettings","case when ellanothemes_layoutsettings.isoverridelogo isnull then false else ellanothemes_layoutsettings.isoverridelogo end as isoverridelogo",
                "ellanothemes_layoutsettings.logoimageurl", "ellanothemes_themes.isdefault"
            };

            // The inner joins drop any theme whose layout or details view row is missing. The left
            // joins keep themes that have no background image or settings, leaving those columns
            // null. Settings are matched on the layout id, so a layout with two settings rows
            // returns the theme twice.
            return new Select("ellanothemes_themes")
                .Columns(query)
                .InnerJoin("ellanothemes_layouts", Exp.EqColumns("ellanothemes_themes.layoutid", "ellanothemes_layouts.layoutid"))
                .InnerJoin("ellanothemes_detailsviews", Exp.EqColumns("ellanothemes_themes.detailsviewid", "ellanothemes_detailsviews.detailsviewid"))
                .LeftOuterJoin("ellanothemes_backgroundimages", Exp.EqColumns("ellanothemes_themes.backgroundimageid", "ellanothemes_backgroundimages.backgroundimageid"))
                .LeftOuterJoin("ellanothemes_layoutsettings", Exp.EqColumns("ellanothemes_layoutsettings.layoutid", "ellanothemes_layouts.layoutid"));
        }
    }
}
