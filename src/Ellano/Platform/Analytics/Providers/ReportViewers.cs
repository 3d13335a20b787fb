/*
 * Bundles a report's viewer lists (templates, maps, cards, calendars) with its string unique id
 * and an import-all flag. Each list starts null. The Requests prefix is needed because MapView,
 * CardView and CalendarView also exist in this Providers namespace.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Analytics.Requests;

namespace Ellano.Platform.Analytics.Providers
{
    /// <summary>
    /// Class to have all the report viewers
    /// </summary>
    public class ReportViewers : BaseProvider
    {
        public List<TemplateView> Templates { get; set; }
        public List<Requests.MapView> Maps { get; set; }
        public List<Requests.CardView> Cards { get; set; }
        public List<Requests.CalendarView> Calendars { get; set; }
        public bool IsImportAllViewers { get; set; }
        public string ReportUniqueId { get; set; }
    }
}
