/*
 * A KPI widget design with icon, color, height and maximize flag. Its selected columns and their
 * labels are held as strings. It links a report both by id string and by a loaded Report object,
 * and can carry file data.
 */
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Providers
{
    public class KpiWidgetDesign : BaseWidgetDesign
    {
        public string Icon { get; set; }
        public string Color { get; set; }
        public bool IsMaximize { get; set; }
        public string LinkReportUniqueId { get; set; }
        public string Selected_Columns { get; set; }
        public string Selected_Columns_Labels { get; set; }
        public string KpiHeight { get; set; }
        public File FileData { get; set; }
        public Report LinkReportData { get; set; }
        public string KpiSetting { get; set; }
    }
}
