/*
 * Declares the async contract for reading and saving the viewers of an analytics report: template,
 * card, calendar and map views, the viewer types a report holds, and the roles attached to
 * viewers. Reads take a SelectRequest and return a SelectResponse, and writes take an
 * ActionRequest and return an ActionResponse. Each view kind pairs a lookup by numeric id and a
 * lookup by name with a save that accepts the Requests form. Each also has a synchronous helper
 * that turns stored info objects back into that Requests form.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Managers;

public interface IViewerManager : IManager
{
    /// <summary>
    /// The overloads differ only by parameter type, so a long argument selects the id lookup and a
    /// string selects the name lookup.
    /// </summary>
    Task<SelectResponse<TemplateView>> GetTemplateAsync(SelectRequest request, long TemplateViewId);
    Task<SelectResponse<TemplateView>> GetTemplateAsync(SelectRequest request, string TemplateName);
    Task<SelectResponse<List<TemplateView>>> GetSubTemplatesAsync(SelectRequest request, long TemplateViewId);
    Task<SelectResponse<List<TemplateView>>> GetTemplatesAsync(SelectRequest request, long ReportId);
    Task<ActionResponse<TemplateView>> SaveTemplateViewAsync(ActionRequest request, Requests.TemplateView obj);
    /// <summary>
    /// This returns a plain list rather than a Task and maps info records to Requests objects for
    /// the given report id.
    /// </summary>
    List<Requests.TemplateView> GetTemplates(List<TemplateView> templates, long reportId);
    Task<SelectResponse<CardView>> GetCardViewAsync(SelectRequest request, string CardName);
    Task<SelectResponse<CardView>> GetCardViewAsync(SelectRequest request, long CardViewId);
    Task<ActionResponse<CardView>> SaveCardViewAsync(ActionRequest request, Requests.CardView obj);
    Task<SelectResponse<List<CardView>>> GetCardViewsAsync(SelectRequest request, long reportId);
    /// <summary>
    /// The card, calendar and map converters take no report id, unlike GetTemplates.
    /// </summary>
    List<Requests.CardView> GetCards(List<CardView> cards);
    Task<SelectResponse<CalendarView>> GetCalendarViewAsync(SelectRequest request, long CalendarViewId);
    Task<SelectResponse<CalendarView>> GetCalendarViewAsync(SelectRequest request, string CalendarName);
    Task<ActionResponse<CalendarView>> SaveCalenderViewAsync(ActionRequest request, Requests.CalendarView obj);
    Task<SelectResponse<List<CalendarView>>> GetCalendarViewsAsync(SelectRequest request, long reportId);
    List<Requests.CalendarView> GetCalenders(List<CalendarView> calenders);
    Task<SelectResponse<MapView>> GetMapViewAsync(SelectRequest request, long MapViewId);
    Task<SelectResponse<MapView>> GetMapViewAsync(SelectRequest request, string MapName);
    Task<ActionResponse<MapView>> SaveMapViewAsync(ActionRequest request, Requests.MapView obj);
    Task<SelectResponse<List<MapView>>> GetMapViewsAsync(SelectRequest request, long reportId);
    List<Requests.MapView> GetMaps(List<MapView> maps);
    Task<SelectResponse<List<ViewerType>>> GetViewerTypesAsync(SelectRequest request, long ReportId);
    Task<SelectResponse<ViewerType>> GetViewerTypeAsync(SelectRequest request, long ReportId, long ViewerId);
    /// <summary>
    /// Passing ViewerId selects this list overload rather than the report-wide one above.
    /// </summary>
    Task<SelectResponse<List<ViewerType>>> GetViewerTypesAsync(SelectRequest request, long ReportId, long ViewerId);
    Task<SelectResponse<ViewerType>> GetViewerTypeAsync(SelectRequest request, long ReportId, string ViewerName);
    /// <summary>
    /// Deletion needs the report id, the viewer id and an int ViewerTypeId together.
    /// </summary>
    Task<ActionResponse<ViewerType>> DeleteViewerAsync(ActionRequest request, long ReportId, long ViewerId, int ViewerTypeId);
    /// <summary>
    /// This returns a bare int instead of an ActionResponse wrapper.
    /// </summary>
    Task<int> DeleteViewers(ActionRequest request, long reportId);
    Task<SelectResponse<List<ViewerRole>>> GetViewerRolesAsync(SelectRequest request, long ViewerId, long ReportId);
    Task<SelectResponse<List<ViewerRole>>> GetViewerRolesAsync(SelectRequest request, long ReportId);
    /// <summary>
    /// Both role-adding members take Requests.ViewerRole and return the untyped ActionResponse.
    /// </summary>
    Task<ActionResponse> AddRoleToViewerAsync(ActionRequest request, Requests.ViewerRole obj);
    Task<ActionResponse<ViewerRole>> DeleteViewerRoleAsync(ActionRequest request, long Id);
    Task<ActionResponse> AddViewRoleAsync(ActionRequest request, Requests.ViewerRole obj);
    /// <summary>
    /// This returns roles already in Requests form, not wrapped in a SelectResponse.
    /// </summary>
    Task<List<Requests.ViewerRole>> GetViewerRolesRequestObjAsync(SelectRequest request, long ViewerId, long ReportId);
}
