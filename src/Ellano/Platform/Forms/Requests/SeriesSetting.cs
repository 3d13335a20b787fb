/*
 * Marks a form property as a series, manual or not. It references the property and form both by id
 * and by unique id, and points to another form property through RefFormPropertyId.
 */
using Ellano.Platform.Analytics.Providers;

namespace Ellano.Platform.Forms.Requests
{
    /// <summary>
    /// A plain class with no BaseRequest members.
    /// </summary>
    public class SeriesSetting
    {
        public long SeriesSettingPropertyId { get; set; }
        public long FormPropertyId { get; set; }
        public long FormId { get; set; }
        public long DocPropertyId { get; set; }
        public string FormPropertyName { get; set; }
        public bool IsManualSeries { get; set; }
        public string FormPropertUniqueId { get; set; }
        public string FormUniqueId { get; set; }

        public long RefFormPropertyId { get; set; }
    }
}
