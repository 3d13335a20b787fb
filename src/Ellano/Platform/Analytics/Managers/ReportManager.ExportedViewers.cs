/*
 * Gathers the exported viewers of a report into one ReportViewers bundle. For each requested
 * viewer it calls the export method for its kind, passing the viewer id and the export-all flag.
 * Only successful exports are kept, each in the list for its kind. Afterwards it clears the shared
 * ReportUniqueIds and returns Success whatever the individual outcomes.
 */
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Configure Export of selected reporting viewers
        /// </summary>
        public async Task<SelectResponse<ReportViewers>> GetExportedViewersAsync(SelectRequest request, List<ViewerType> viewerTypes, bool IsExportAllViewers)
        {
            // All four lists are created up front, so an empty or unmatched request still returns
            // empty lists rather than nulls.
            ReportViewers _viewers = new ReportViewers();
            _viewers.Maps = new List<Requests.MapView>();
            _viewers.Calendars = new List<Requests.CalendarView>();
            _viewers.Cards = new List<Requests.CardView>();
            _viewers.Templates = new List<Requests.TemplateView>();
            for (int i = 0; i < viewerTypes.Count; i++)
            {
                // Declared dynamic because each export method returns a different response type;
                // Status and Result are resolved at runtime.
                dynamic response = null;

                // Ids 2, 3, 4 and 5 select template, calendar, map and card exports; any other id
                // is skipped without error.
                switch (viewerTypes[i].ViewerTypeId)
                {
                    case 2:
                        response = await ExportTemplateViewAsync(request, viewerTypes[i].ViewerId, false, IsExportAllViewers);
                        if (response.Status == ResponseStatus.Success)
                            _viewers.Templates.Add(response.Result);
                        break;
                    case 4:
                        response = await ExportMapViewAsync(request, viewerTypes[i].ViewerId, IsExportAllViewers);
                        if (response.Status == ResponseStatus.Success)
                            _viewers.Maps.Add(response.Result);
                        break;
                    case 3:
                        response = await ExportCalendarViewAsync(request, viewerTypes[i].ViewerId, IsExportAllViewers);
                        if (response.Status == ResponseStatus.Success)
                            _viewers.Calendars.Add(response.Result);
                        break;
                    case 5:
                        response = await ExportCardViewAsync(request, viewerTypes[i].ViewerId, IsExportAllViewers);
                        if (response.Status == ResponseStatus.Success)
                            _viewers.Cards.Add(response.Result);
                        break;
                }
                response = null;
            }
            // Clearing here means the next export call starts with ReportUniqueIds empty.
            ReportUniqueIds.Clear();
            return new SelectResponse<ReportViewers> { Result = _viewers, Status = ResponseStatus.Success };
        }
    }
}
