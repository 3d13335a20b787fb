/*
 * Stores and serves four kinds of report viewer (template, calendar, map and card), each kept as
 * its own entity, along with the viewer-role rows that grant or exclude roles from seeing a
 * viewer. Attributed methods are thin API entry points that forward to the working methods. Reads
 * take the request's current filter, AND extra conditions onto it, write it back and call
 * GetSingleAsync or GetListAsync. Writes mostly run inside a request transaction, and every commit
 * or rollback here is guarded by StartedLocal so that a caller's outer transaction is left for the
 * caller to finish. A numeric viewer type id picks the entity class: 2 is template, 3 calendar, 4
 * map and 5 card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Managers
{
    /// <summary>
    /// Entity loads, saves and deletes go through _repository. Filtered reads of the Info types go
    /// through GetSingleAsync and GetListAsync, and raw procedure calls go through _dbContext.
    /// </summary>
    internal class ViewerManager : BaseManager, IViewerManager, IManager
    {
        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get viewertypes", ParamName1 = "reportid", AppName = "platform", Description = "Get Viewer Types", UniqueName = "ellano_analytics_reports_getviewertypes", MethodName = "viewertypes", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<ViewerType>>> GetViewerTypesApiAsync(SelectRequest request, long ReportId)
         {
           // Forwards to GetViewerTypesAsync, which restricts a non-admin caller to the viewer ids
           // that ViewerPermissionsAsync grants for this report.
           return await GetViewerTypesAsync(request,ReportId);
         }
        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "delete viewer", AppName = "platform", Description = "delete viewer", UniqueName = "ellano_analytics_report_deleteviewer", MethodName = "deleteviewer", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "reportid", ParamName2 = "viewerid", ParamName3 = "viewertypeid")]
        public async Task<ActionResponse<ViewerType>> DeleteViewerApiAsync(ActionRequest request, long ReportId, long ViewerId, int ViewerTypeId)
         {
           // Forwards to DeleteViewerAsync, which rejects zero ids and refuses to delete a viewer
           // that is still one of the report's defaults.
           return await DeleteViewerAsync(request,ReportId,ViewerId,ViewerTypeId);
         }

       
        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get viewer", AppName = "platform", Description = "viewer", UniqueName = "ellano_analytics_reports_getviewer", MethodName = "getviewer", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "viewerid")]
        public async Task<SelectResponse<ViewerType>> GetViewerApiAsync(SelectRequest request, long ViewerId)
         {
           // Exposes the private GetViewerAsync, which matches on ViewerId alone, with no report
           // or status condition.
           return await GetViewerAsync(request,ViewerId);
         }


        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get viewerroles", AppName = "platform", Description = "get viewerroles", UniqueName = "ellano_analytics_reports_getviewerroles", MethodName = "getviewerroles", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "viewerid", ParamName2 = "reportid")]
        public async Task<SelectResponse<List<ViewerRole>>> GetViewerRolesApiAsync(SelectRequest request, long ViewerId, long ReportId)
         {
           // A ReportId of 0 or below leaves out the report condition, so role rows for this
           // viewer across all reports are returned.
           return await GetViewerRolesAsync(request,ViewerId,ReportId);
         }

        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "save viewer role", AppName = "platform", Description = "for saving the viewer role", UniqueName = "ellano_navigation_reports_saveviewerrole", MethodName = "saveviewerrole", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse> AddViewRoleApiAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.ViewerRole obj)
         {
           // AddViewRoleAsync passes straight through to AddRoleToViewerAsync, which updates the
           // row for this viewer and role pair or creates a new one.
           return await AddViewRoleAsync(request,obj);
         }

        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "remove viewer role", AppName = "platform", Description = "for removing the viewer role", UniqueName = "ellano_navigation_reports_removeviewerrole", MethodName = "removeviewerrole", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse> RemoveViewRoleAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.ViewerRole obj)
         {
           // Deletes the one role row that matches the request's report, role and viewer; see
           // RemoveRoleFromRoleAsync for what comes back when no row matches.
           return await RemoveRoleFromRoleAsync(request,obj,true);
         }

        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "set as viewable viewer role", AppName = "platform", Description = "set as viewable the viewer role to all the roles", UniqueName = "ellano_navigation_viewer_setasviewable", MethodName = "setasviewerviewable", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "viewerid", ParamName2 = "viewall", ParamName3 = "viewerTypeId")]
        public async Task<ActionResponse> SetAsViewableAsync(ActionRequest request, long ViewerId, bool ViewAll, int viewerTypeId)
        {
            // The transaction is opened first, so the SelectRequest built from request.Transaction
            // below reads inside the same transaction the save will use.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync(nameof(SetAsViewableAsync)))
            {
                var srequest = new SelectRequest(request.Transaction)
                {
                    Identity = request.Identity
                };
                // Declared dynamic so that one variable can hold whichever entity type the switch
                // loads; ViewAll and __Id are then resolved at run time.
                dynamic info = null;

                // Type ids 4, 3, 5 and 2 load map, calendar, card and template entities. Any other
                // id leaves info null and takes the "Viewer not found" branch.
                switch (viewerTypeId)
                {
                    case 4:
                        info = await _repository.GetAsync<MapViewEntity>(srequest, ViewerId);
                        break;
                    case 3:
                        info = await _repository.GetAsync<CalendarViewEntity>(srequest, ViewerId);
                        break;

                    case 5:
                        info = await _repository.GetAsync<CardViewEntity>(srequest, ViewerId);
                        break;

                    case 2:
                        info = await _repository.GetAsync<TemplateViewEntity>(srequest, ViewerId);
                        break;
                }

                if (info != null)
                {
                    // Only the ViewAll flag changes; the loaded entity is saved back with every
                    // other field as it was read.
                    info.ViewAll = ViewAll;
                  var v=  await _repository.SaveAsync(request, info);

                    // When an outer caller owns the transaction, StartedLocal is false and the
                    // commit is left to that caller.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync(nameof(SetAsViewableAsync));

                    // The id is always returned inside a TemplateView object, even when the viewer
                    // updated was a map, calendar or card.
                    return ActionResponse.CreateSuccessResponse("Viewer permission updated successfully", new Ellano.Platform.Analytics.Infos.TemplateView { TemplateViewId = info.__Id });
                }
                else
                {
                    // Nothing was written on this path, so the rollback only closes a transaction
                    // this method opened itself.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SetAsViewableAsync));

                    return ActionResponse.CreateErrorResponse("400", "Viewer not found");
                }
            }
        }

        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get template by view id", AppName = "platform", Description = "Get template by view id", UniqueName = "ellano_analytics_reports_getbytemplateviewid", MethodName = "templateview", ModuleName = "analytics", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<TemplateView>> GetTemplateApiAsync(SelectRequest request, long TemplateViewId)
         {
           // Forwards to GetTemplateAsync, which ANDs a TemplateViewId equality onto the incoming
           // filter.
           return await GetTemplateAsync(request,TemplateViewId);
         }

        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get templates", ParamName1 = "reportid", AppName = "platform", Description = "Get templates", UniqueName = "ellano_analytics_reports_gettemplates", MethodName = "templateview", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<TemplateView>>> GetTemplatesApiAsync(SelectRequest request, long ReportId)
         {
           // Forwards to the ReportId overload of GetTemplatesAsync; the string overload of the
           // same name resolves pipe-joined names instead.
           return await GetTemplatesAsync(request,ReportId);
         }

        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get template views", AppName = "platform", Description = "Get all template views", UniqueName = "ellano_analytics_reports_gettemplateviews", MethodName = "templateviews", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<TemplateView>>> GetTemplateViewsAsync(SelectRequest request)
         {
           // Adds no condition of its own, so the result is whatever the incoming request's filter
           // and paging select.
           return await GetListAsync<TemplateView>(request);
         }
        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get templates", ParamName1 = "templateviewid", AppName = "platform", Description = "Get sub templates", UniqueName = "ellano_analytics_reports_getsubtemplates", MethodName = "subtemplates", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<TemplateView>>> GetSubTemplatesApiAsync(SelectRequest request, long TemplateViewId)
        {
            // Sub-templates are found by name from the parent template's pipe-separated
            // SubTemplates field.
            return await GetSubTemplatesAsync(request, TemplateViewId);
        }

        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "save template", AppName = "platform", Description = "save template", UniqueName = "ellano_analytics_report_savetemplate", MethodName = "templateview", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<TemplateView>> SaveTemplateViewApiAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.TemplateView obj)
         {
           // Forwards to SaveTemplateViewAsync, which updates a template found by id or trimmed
           // name, or else creates one.
           return await SaveTemplateViewAsync(request,obj);
         }
        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "delete template", AppName = "platform", Description = "delete template", UniqueName = "ellano_analytics_report_deletetemplate", MethodName = "deletetemplateview", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "templateviewid", ParamName2 = "reportid")]
        public async Task<ActionResponse<TemplateView>> DeleteTemplateAsync(ActionRequest request, long ViewerId,long ReportId)
         {
            // Refuses to delete a template that the report still uses as its ViewerId,
            // MobileViewerId or DesktopViewerId. For example, with report ids 7/9/11, deleting 9
            // returns the error response and deleting 12 goes ahead.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync(nameof(DeleteTemplateAsync)))
            {
                // IReportManager is resolved from DependencyConfig on each call rather than held
                // as a field.
                var reportManager = DependencyConfig.Resolve<IReportManager>();
                var srequest = SelectRequest.FromRequest(request);
                var defaultViewer = await reportManager.GetReportAsync(srequest, ReportId);
                // If the report cannot be loaded, Result is null, this check is skipped and the
                // deletion proceeds.
                if (defaultViewer.Result!=null && ((defaultViewer.Result.ViewerId == ViewerId || defaultViewer.Result.MobileViewerId == ViewerId)
                || defaultViewer.Result.DesktopViewerId == ViewerId))
                    {
                        // The rollback runs before returning so that a transaction opened here
                        // does not stay open on the refusal path.
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync(nameof(DeleteTemplateAsync));
                    return new ActionResponse<TemplateView> {
                        Code =null,
                        Message ="Default viewer can not be deleted as it the default viewer",
                        Result=null,
                        Status =ResponseStatus.Error
                    };
                    }
                
                // Only the TemplateViewEntity row is deleted here; unlike DeleteViewerAsync, this
                // path does not remove the viewer's role rows.
                await _repository.DeleteAsync<TemplateViewEntity>(request, ViewerId);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync(nameof(DeleteTemplateAsync));

                return ActionResponse<TemplateView>.CreateSuccessResponse("Deleted", null);
            }
        }

        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "update viewer status", ParamName1 = "viewerid", ParamName2 = "viewertypeid", AppName = "platform", Description = "update viewerstatus", UniqueName = "ellano_navigation_reports_updateviewerstatus", MethodName = "updateviewerstatus", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse> UpdateViewerStatusAsync(ActionRequest request, long ViewerId, int ViewerTypeId)
        {
            // Flips the status of one viewer, with the type id choosing the entity class. An id
            // outside 2 to 5 matches no case, changes nothing and still reports success.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync(nameof(UpdateViewerStatusAsync)))
            {
                // This SelectRequest is handed to UpdateStatusIdOfEntityAsync, which turns it back
                // into an ActionRequest for the save.
                var sRequest = SelectRequest.FromRequest(request);

                switch (ViewerTypeId)
                {
                    case 2:
                        await UpdateStatusIdOfEntityAsync<TemplateViewEntity>(sRequest, ViewerId);
                        break;

                    case 5:
                        await UpdateStatusIdOfEntityAsync<CardViewEntity>(sRequest, ViewerId);
                        break;
                    case 3:
                        await UpdateStatusIdOfEntityAsync<CalendarViewEntity>(sRequest, ViewerId);

                        break;

                    case 4:
                        await UpdateStatusIdOfEntityAsync<MapViewEntity>(sRequest, ViewerId);
                        break;
                }

                //Commit the transaction
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync(nameof(UpdateViewerStatusAsync));

                // The response carries 0 as its result whatever the switch did, including when no
                // viewer with that id exists.
                return ActionResponse.CreateSuccessResponse("Viewer status updated successfully", 0);
            }
        }

        /// <summary>
        /// Loads entity T by id and saves it with statusid flipped. The ActionRequest for the save
        /// is built from the SelectRequest so that both steps share the same request context.
        /// </summary>
        private async Task<ActionResponse<T>> UpdateStatusIdOfEntityAsync<T>(SelectRequest sRequest, long ViewerId)
          where T : BaseEntity
        {
            var request = ActionRequest.FromRequest(sRequest);

            var viewer = await _repository.GetAsync<T>(sRequest, ViewerId);
            if (viewer != null)
            {
                // A status of 1 becomes 2, and any other value (2, 0, 3 and so on) becomes 1, so
                // repeated calls alternate 1, 2, 1.
                var StatusId = viewer.statusid == 1 ? 2 : 1;

                viewer.statusid = StatusId;

                // The cast to IEntity selects the SaveAsync overload that takes an entity
                // interface instead of the generic T.
                await _repository.SaveAsync(request, viewer as IEntity);
            }

            // Success is returned whether or not the entity was found and saved.
            return ActionResponse<T>.CreateSuccessResponse("updated status id");
        }

        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get tempates", AppName = "platform", Description = "get tempates based on tempates names joined with pipe symbol", UniqueName = "ellano_analytics_reports_tempates_by_tempatesnames", MethodName = "gettempates", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "tempatenames")]
        public async Task<SelectResponse<List<TemplateView>>> GetViewerTypesApiAsync(SelectRequest request,string TempateNames)
         {
           // Resolves templates from a pipe-joined list of names through the string overload of
           // GetTemplatesAsync.
           return await GetTemplatesAsync(request,TempateNames);
         }

        /// <summary>
        /// The equality is written back into request through Filter(exp), so any later query made
        /// with the same request object still carries this TemplateViewId condition.
        /// </summary>
        public async Task<SelectResponse<TemplateView>> GetTemplateAsync(SelectRequest request, long TemplateViewId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(TemplateView.Property.TemplateViewId.ToString(), TemplateViewId);
            request.Filter(exp);
            return await GetSingleAsync<TemplateView>(request);
        }


       /// <summary>
       /// Lists the templates belonging to one report, combined with whatever the incoming filter
       /// already requires.
       /// </summary>
       public async Task<SelectResponse<List<TemplateView>>> GetTemplatesAsync(SelectRequest request, long ReportId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(TemplateView.Property.ReportId.ToString(), ReportId);
            request.Filter(exp);

            return await GetListAsync<TemplateView>(request);
        }
        /// <summary>
        /// Loads the parent template, splits its SubTemplates field on '|' and returns the
        /// templates whose names are in that list, all through the same request object.
        /// </summary>
        public async Task<SelectResponse<List<TemplateView>>> GetSubTemplatesAsync(SelectRequest request, long TemplateViewId)
        {
            var Template = await GetTemplateAsync(request, TemplateViewId);
            // A missing parent or an error comes back as a Warning with a null result rather than
            // as an Error.
            if (Template.Result == null || Template.Status == ResponseStatus.Error)
            {
                return new SelectResponse<List<TemplateView>>
                {
                    Result = null,
                    Message = "SubTemplate Not Found",
                    Status = ResponseStatus.Warning
                };
            }
            // For example, "header|footer" yields ["header", "footer"]. A null SubTemplates
            // becomes "", and splitting "" gives a single empty name.
            var SubTemplates = (Template.Result.SubTemplates ?? string.Empty).Split('|');

            var exp = request.Filter();
            exp = exp & Exp.In(TemplateView.Property.TemplateName.ToString(), SubTemplates);
            request.Filter(exp);

            return await GetListAsync<TemplateView>(request);
        }

        /// <summary>
        /// Validates the request object, finds an existing template by id or else by trimmed name,
        /// copies the fields onto the entity, saves it and commits or rolls back depending on the
        /// save status. Only the new or existing id is returned.
        /// </summary>
        public async Task<ActionResponse<TemplateView>> SaveTemplateViewAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.TemplateView obj)
        {
            using (RequestTransaction requestTemplateView = await request.BeginTransactionAsync(nameof(SaveTemplateViewAsync)))
            {
                // A request with no identity is turned away before validation or any read; the
                // using block still disposes the transaction.
                if (request.Identity == null)
                {
                    return ActionResponse<TemplateView>.CreateErrorResponse(
                        Common.Resources.ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                }

                var srequest = SelectRequest.FromRequest(request);
                var validateResult = await obj.ValidateAsync(request);
                if (validateResult.Status == ResponseStatus.Error)
                {
                    // Validation failures return code "1" together with the validator's own
                    // message.
                    if (requestTemplateView.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveTemplateViewAsync));

                    return new ActionResponse<TemplateView>
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Error
                    };
                }

                TemplateViewEntity Entity = null;

                // An id of 0 first looks up a template with the same trimmed name, so saving by
                // name updates the existing row instead of adding a second one.
                if (obj.TemplateViewId == 0)
                {
                    var rep = await GetTemplateAsync(srequest, obj.TemplateName.Trim());

                    if (rep.Result != null)
                    {
                        obj.TemplateViewId = rep.Result.TemplateViewId;
                    }
                }

                // A non-zero id whose row no longer exists leaves Entity null, and a new entity is
                // created below.
                if (obj.TemplateViewId != 0)
                    Entity = await _repository.GetAsync<TemplateViewEntity>(srequest, obj.TemplateViewId);

                if (Entity == null)
                    Entity = new TemplateViewEntity() { __IsNewEntity = true };
                else
                {
                    Entity.__IsNewEntity = false;
                    // __Id is set from the request id so that SaveAsync updates that row.
                    Entity.__Id = obj.TemplateViewId;
                }
                // For UI saves the stored name gets "_" and a new GUID appended, so "sales" is
                // stored as "sales_" followed by a GUID. A later lookup by the plain name will not
                // match such a row.
                Entity.TemplateName = obj.IsFromUI ? obj.TemplateName +"_" + Guid.NewGuid().ToString():obj.TemplateName;

                Entity.DisplayName = obj.DisplayName;

                Entity.HeaderText = obj.HeaderText;
                Entity.TemplateText = obj.TemplateText;
                Entity.FooterText = obj.FooterText;
                Entity.ReportId = obj.ReportId;
                Entity.EnableCardMode = obj.EnableCardMode;
                Entity.EnableSubTemplatesMode = obj.EnableSubTemplatesMode;
                Entity.PageSize = obj.PageSize;
                Entity.SubTemplates = obj.SubTemplates;
                Entity.IsCarousel = obj.IsCarousel;
                Entity.Js = obj.Js;
                Entity.DisplayModeTypeId = obj.DisplayModeTypeId;
                Entity.remoteid = obj.RemoteId;
                // A status of 0 defaults to 1, the value that UpdateStatusIdOfEntityAsync
                // alternates with 2 and that the three-argument GetViewerTypesAsync filters on.
                Entity.statusid = obj.StatusId == 0 ? 1 : obj.StatusId;

                Entity.PrintFooterText = obj.PrintFooterText;
                Entity.PrintHeaderText = obj.PrintHeaderText;
                Entity.PrintTemplateText = obj.PrintTemplateText;
                Entity.ViewAll = obj.ViewAll;

                var _result = await _repository.SaveAsync(request, Entity);

                // Commit and rollback both depend on the repository status. On success, the id is
                // read from _result.Result.__Id.
                if (_result.Status == ResponseStatus.Success)
                {
                    if (requestTemplateView.StartedLocal)
                        await request.CommitTransactionAsync(nameof(SaveTemplateViewAsync));

                    return ActionResponse<TemplateView>.CreateSuccessResponse(
                        "ReportTemplate Saved Successfully",
                        new TemplateView { TemplateViewId = _result.Result.__Id });
                }
                else
                {
                    if (requestTemplateView.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveTemplateViewAsync));

                    // A failed save returns code "417" with a fixed message; the repository's own
                    // message is not passed on.
                    return ActionResponse<TemplateView>.CreateErrorResponse("417",
                        "ReportTemplate Save failed");
                }
            }
        }

        /// <summary>
        /// Exact name match, ANDed onto the incoming filter; SaveTemplateViewAsync calls this with
        /// a trimmed name.
        /// </summary>
        public async Task<SelectResponse<TemplateView>> GetTemplateAsync(SelectRequest request, string TemplateName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(TemplateView.Property.TemplateName.ToString(), TemplateName);
            request.Filter(exp);
            return await GetSingleAsync<TemplateView>(request);
        }

        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get templates AutoComplete", AppName = "platform", Description = "get all templates AutoComplete", UniqueName = "ellano_analytics_reports_gettemplatesAutoComplete", MethodName = "templates", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> GetTemplatesAutoCompleteAsync(SelectRequest request, string term, string authtoken)
        {
            // Builds autocomplete options. A real term applies a Like match on TemplateName; an
            // empty term, or the literal text "undefined", instead limits the list through
            // SetPaging(0, 10).
            var options = new List<Option>();

            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                var exp = request.Filter();
                exp &= Exp.Like(TemplateView.Property.TemplateName.ToString(), term);
                request.Filter(exp);
            }
            else
            {
                request.SetPaging(0, 10);
            }
            var result = await GetListAsync<TemplateView>(request);
            // Each option's first argument is the id twice, for example 42 gives "42 (42)",
            // followed by the template name and the id as a string.
            if (result.Result.Count() > 0)
                options = result.Result.Select(obj => new Option(obj.TemplateViewId + " (" + obj.TemplateViewId + ")", obj.TemplateName, obj.TemplateViewId.ToString())).ToList();
            else
            {
                // An empty result still returns one placeholder option, so callers always get at
                // least one entry.
                options.Add(new Option("No item found", "", ""));
            }

            return new SelectResponse<List<Option>>
            {
                Result = options
            };
        }

        /// <summary>
        /// Only the whole string is trimmed before splitting on "|". For example, "a | b" gives ["a
        /// ", " b"], and those padded names are matched exactly by the IN condition.
        /// </summary>
        public async Task<SelectResponse<List<TemplateView>>> GetTemplatesAsync(SelectRequest request, string TemplateNames)
        {
            var exp = request.Filter();
            var viewers= TemplateNames.Trim().Split("|");
            exp=exp & Exp.In(TemplateView.Property.TemplateName.ToString(), viewers);
            request.Filter(exp);
            return await GetListAsync<TemplateView>(request);
        }
        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get calendar by view id", AppName = "platform", Description = "Get calendar by view id", UniqueName = "ellano_analytics_reports_getbycalendarviewid", MethodName = "calendarview", ModuleName = "analytics", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<CalendarView>> GetCalendarViewApiAsync(SelectRequest request, long CalendarViewId)
         {
           // Forwards to the id overload of GetCalendarViewAsync.
           return await GetCalendarViewAsync(request,CalendarViewId);
         }

        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "save calender view", AppName = "platform", Description = "save calender view", UniqueName = "ellano_analytics_report_savecalenderview", MethodName = "calendarview", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<CalendarView>> SaveCalenderViewApiAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.CalendarView obj)
         {
           // Forwards to SaveCalenderViewAsync, which follows the same find-or-create save flow as
           // the template save.
           return await SaveCalenderViewAsync(request,obj);
         }
        /// <summary>
        /// Single calendar view by id, combined with the incoming filter.
        /// </summary>
        public async Task<SelectResponse<CalendarView>> GetCalendarViewAsync(SelectRequest request, long CalendarViewId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(CalendarView.Property.CalendarViewId.ToString(), CalendarViewId);
            request.Filter(exp);
            return await GetSingleAsync<CalendarView>(request);
        }
        /// <summary>
        /// Exact name match; SaveCalenderViewAsync uses it to find an existing row when no id is
        /// supplied.
        /// </summary>
        public async Task<SelectResponse<CalendarView>> GetCalendarViewAsync(SelectRequest request, string CalendarName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(CalendarView.Property.CalendarName.ToString(), CalendarName);
            request.Filter(exp);
            return await GetSingleAsync<CalendarView>(request);
        }
        /// <summary>
        /// All calendar views of one report, combined with the incoming filter.
        /// </summary>
        public async Task<SelectResponse<List<CalendarView>>> GetCalendarViewsAsync(SelectRequest request, long reportId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(CalendarView.Property.ReportId.ToString(), reportId);
            request.Filter(exp);
            return await GetListAsync<CalendarView>(request);
        }
        /// <summary>
        /// Same flow as SaveTemplateViewAsync: identity check, validation, lookup by trimmed
        /// CalendarName when the id is 0, load or create, copy the fields, save, then commit or
        /// roll back.
        /// </summary>
        public async Task<ActionResponse<CalendarView>> SaveCalenderViewAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.CalendarView obj)
        {
            using (RequestTransaction requestTemplateView = await request.BeginTransactionAsync(nameof(SaveCalenderViewAsync)))
            {
                if (request.Identity == null)
                {
                    return ActionResponse<CalendarView>.CreateErrorResponse(
                        Common.Resources.ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                }

                var srequest = SelectRequest.FromRequest(request);
                var validateResult = await obj.ValidateAsync(request);
                if (validateResult.Status == ResponseStatus.Error)
                {
                    if (requestTemplateView.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveCalenderViewAsync));

                    return new ActionResponse<CalendarView>
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Error
                    };
                }

                CalendarViewEntity Entity = null;

                // Lets a save that carries only a name update the calendar already stored under
                // that trimmed name.
                if (obj.CalendarViewId == 0)
                {
                    var rep = await GetCalendarViewAsync(srequest, obj.CalendarName.Trim());

                    if (rep.Result != null)
                    {
                        obj.CalendarViewId = rep.Result.CalendarViewId;
                    }
                }

                // An id that finds no row still ends in a new entity being created below.
                if(obj.CalendarViewId != 0)
                    Entity = await _repository.GetAsync<CalendarViewEntity>(srequest, obj.CalendarViewId);

                if (Entity == null)
                    Entity = new CalendarViewEntity() { __IsNewEntity = true };
                else
                {
                    Entity.__IsNewEntity = false;
                    Entity.__Id = obj.CalendarViewId;
                }
                // UI saves get "_" plus a new GUID appended to CalendarName to keep stored names
                // distinct.
                Entity.CalendarName = obj.IsFromUI ? obj.CalendarName +"_" + Guid.NewGuid().ToString():obj.CalendarName;
                Entity.DisplayName = obj.DisplayName;
                Entity.FromDateColumn = obj.FromDateColumn;
                Entity.ToDateColumn = obj.ToDateColumn;
                Entity.ValueColumn = obj.ValueColumn;
                Entity.TextColumn = obj.TextColumn;
                Entity.ReportId = obj.ReportId;
                Entity.DisplayModeTypeId = obj.DisplayModeTypeId;
                Entity.remoteid = obj.RemoteId;
                // A StatusId of 0 becomes 1 so that a new calendar starts out in status 1.
                Entity.statusid = obj.StatusId == 0 ? 1 : obj.StatusId;
                Entity.ViewAll = obj.ViewAll;

                var _result = await _repository.SaveAsync(request, Entity);

                if (_result.Status == ResponseStatus.Success)
                {
                    if (requestTemplateView.StartedLocal)
                        await request.CommitTransactionAsync(nameof(SaveCalenderViewAsync));

                    return ActionResponse<CalendarView>.CreateSuccessResponse(
                        "ReportCalendar Saved Successfully",
                        new CalendarView { CalendarViewId = _result.Result.__Id });
                }
                else
                {
                    if (requestTemplateView.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveCalenderViewAsync));

                    // Error code "417" matches the other save methods in this class.
                    return ActionResponse<CalendarView>.CreateErrorResponse("417",
                        "ReportCalendar Save failed");
                }
            }
        }

        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get map by view id", AppName = "platform", Description = "Get map by view id", UniqueName = "ellano_analytics_reports_getbymapviewid", MethodName = "mapview", ModuleName = "analytics", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<MapView>> GetMapViewApiAsync(SelectRequest request, long MapViewId)
         {
           // Forwards to the id overload of GetMapViewAsync.
           return await GetMapViewAsync(request,MapViewId);
         }


        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get map by views by report id", AppName = "platform", Description = "Get map by views by report id", UniqueName = "ellano_analytics_reports_getbymapviewsreportid", MethodName = "mapview", ModuleName = "analytics", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<List<MapView>>> GetMapViewsByReportIdApiAsync(SelectRequest request, long reportId)
         {
           // Returns every map view of the report through GetMapViewsAsync.
           return await GetMapViewsAsync(request,reportId);
         }

        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "save map view", AppName = "platform", Description = "save map view", UniqueName = "ellano_analytics_report_savemapview", MethodName = "mapview", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<MapView>> SaveMapViewApiAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.MapView obj)
         {
           // Forwards to SaveMapViewAsync, which uses the same find-or-create flow keyed on
           // MapViewId or MapName.
           return await SaveMapViewAsync(request,obj);
         }

        /// <summary>
        /// All map views of one report, combined with the incoming filter.
        /// </summary>
        public async Task<SelectResponse<List<MapView>>> GetMapViewsAsync(SelectRequest request, long reportId)
        {
            var exp = request.Filter();

            exp &= Exp.Eq(MapView.Property.ReportId.ToString(), reportId);
            request.Filter(exp);
            return await GetListAsync<MapView>(request);
        }

        /// <summary>
        /// Single map view by id.
        /// </summary>
        public async Task<SelectResponse<MapView>> GetMapViewAsync(SelectRequest request, long MapViewId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(MapView.Property.MapViewId.ToString(), MapViewId);
            request.Filter(exp);
            return await GetSingleAsync<MapView>(request);
        }

        /// <summary>
        /// Exact MapName match, used by SaveMapViewAsync when no id is given.
        /// </summary>
        public async Task<SelectResponse<MapView>> GetMapViewAsync(SelectRequest request, string MapName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(MapView.Property.MapName.ToString(), MapName);
            request.Filter(exp);
            return await GetSingleAsync<MapView>(request);
        }

        /// <summary>
        /// Same flow as the other view saves, keyed on MapViewId and falling back to the trimmed
        /// MapName.
        /// </summary>
        public async Task<ActionResponse<MapView>> SaveMapViewAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.MapView obj)
        {
            using (RequestTransaction requestTemplateView = await request.BeginTransactionAsync(nameof(SaveMapViewAsync)))
            {
                if (request.Identity == null)
                {
                    return ActionResponse<MapView>.CreateErrorResponse(
                        Common.Resources.ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                }

                var srequest = SelectRequest.FromRequest(request);
                var validateResult = await obj.ValidateAsync(request);
                if (validateResult.Status == ResponseStatus.Error)
                {
                    if (requestTemplateView.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveMapViewAsync));

                    return new ActionResponse<MapView>
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Error
                    };
                }

                MapViewEntity Entity = null;
                // A zero id is replaced by the id of any map already stored under the same trimmed
                // name.
                if (obj.MapViewId == 0)
                {
                    var rep = await GetMapViewAsync(srequest, obj.MapName.Trim());

                    if (rep.Result != null)
                    {
                        obj.MapViewId = rep.Result.MapViewId;
                    }
                }

                // Only a non-zero id reaches the repository; a lookup that finds nothing leads to
                // a new entity.
                if (obj.MapViewId != 0)
                    Entity = await _repository.GetAsync<MapViewEntity>(srequest, obj.MapViewId);

                if (Entity == null)
                    Entity = new MapViewEntity() { __IsNewEntity = true };
                else
                {
                    Entity.__IsNewEntity = false;
                    Entity.__Id = obj.MapViewId;
                }
                // UI saves get "_" plus a new GUID appended to MapName.
                Entity.MapName = obj.IsFromUI ? obj.MapName +"_" + Guid.NewGuid().ToString():obj.MapName;
                Entity.DisplayName = obj.DisplayName;
                Entity.LatColumn = obj.LatColumn;
                Entity.LngColumn = obj.LngColumn;
                Entity.ReportId = obj.ReportId;
                Entity.TemplateText = obj.TemplateText;
                Entity.HeaderTemplateText = obj.HeaderTemplateText;
                Entity.DetailTemplateText = obj.DetailTemplateText;
                Entity.FooterTemplateText = obj.FooterTemplateText;
                Entity.DisplayModeTypeId = obj.DisplayModeTypeId;
                Entity.remoteid = obj.RemoteId;
                // A StatusId of 0 is stored as 1.
                Entity.statusid = obj.StatusId == 0 ? 1 : obj.StatusId;
                Entity.ViewAll = obj.ViewAll;
                var _result = await _repository.SaveAsync(request, Entity);

                if (_result.Status == ResponseStatus.Success)
                {
                    if (requestTemplateView.StartedLocal)
                        await request.CommitTransactionAsync(nameof(SaveMapViewAsync));

                    return ActionResponse<MapView>.CreateSuccessResponse(
                        "ReportMap Saved Successfully",
                        new MapView { MapViewId = _result.Result.__Id });
                }
                else
                {
                    if (requestTemplateView.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveMapViewAsync));

                    return ActionResponse<MapView>.CreateErrorResponse("417",
                        "ReportMap Save failed");
                }
            }
        }


        /// <summary>
        /// ActionMethod Method
        /// </summary>
        [ActionMethod(ApiName = "save card view", AppName = "platform", Description = "save card view", UniqueName = "ellano_analytics_report_savecardview", MethodName = "cardview", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<CardView>> SaveCardViewApiAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.CardView obj)
         {
           // Forwards to SaveCardViewAsync.
           return await SaveCardViewAsync(request,obj);
         }

        /// <summary>
        /// SelectMethod Method
        /// </summary>
        [SelectMethod(ApiName = "get cardview", AppName = "platform", Description = "Get card view by card view id", UniqueName = "ellano_analytics_reports_getcardview", MethodName = "cardview", ModuleName = "analytics", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<CardView>> GetCardViewApiAsync(SelectRequest request, long CardViewId)
         {
           // Forwards to the id overload of GetCardViewAsync.
           return await GetCardViewAsync(request,CardViewId);
         }

        /// <summary>
        /// Single card view by id.
        /// </summary>
        public async Task<SelectResponse<CardView>> GetCardViewAsync(SelectRequest request, long CardViewId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(CardView.Property.CardViewId.ToString(), CardViewId);
            request.Filter(exp);
            return await GetSingleAsync<CardView>(request);
        }

        /// <summary>
        /// Exact CardName match, used by SaveCardViewAsync to find an existing row.
        /// </summary>
        public async Task<SelectResponse<CardView>> GetCardViewAsync(SelectRequest request, string CardName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(CardView.Property.CardName.ToString(), CardName);
            request.Filter(exp);
            return await GetSingleAsync<CardView>(request);
        }

        /// <summary>
        /// All card views of one report.
        /// </summary>
        public async Task<SelectResponse<List<CardView>>> GetCardViewsAsync(SelectRequest request, long reportId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(CardView.Property.ReportId.ToString(), reportId);
            request.Filter(exp);
            return await GetListAsync<CardView>(request);
        }

        /// <summary>
        /// Same find-or-create save flow as the other views, keyed on CardViewId and falling back
        /// to the trimmed CardName.
        /// </summary>
        public async Task<ActionResponse<CardView>> SaveCardViewAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.CardView obj)
        {
            using (RequestTransaction requestTemplateView = await request.BeginTransactionAsync(nameof(SaveCardViewAsync)))
            {
                if (request.Identity == null)
                {
                    return ActionResponse<CardView>.CreateErrorResponse(
                        Common.Resources.ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                }

                var srequest = SelectRequest.FromRequest(request);
                var validateResult = await obj.ValidateAsync(request);
                if (validateResult.Status == ResponseStatus.Error)
                {
                    if (requestTemplateView.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveCardViewAsync));

                    return new ActionResponse<CardView>
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Error
                    };
                }

                CardViewEntity Entity = null;
                // A zero id takes the id of the card already stored under the same trimmed name,
                // if one exists.
                if (obj.CardViewId == 0)
                {
                    var rep = await GetCardViewAsync(srequest, obj.CardName.Trim());

                    if (rep.Result != null)
                    {
                        obj.CardViewId = rep.Result.CardViewId;
                    }
                }

                if (obj.CardViewId != 0)
                    Entity = await _repository.GetAsync<CardViewEntity>(srequest, obj.CardViewId);

                if (Entity == null)
                    Entity = new CardViewEntity() { __IsNewEntity = true };
                else
                {
                    Entity.__IsNewEntity = false;
                    Entity.__Id = obj.CardViewId;
                }
                // UI saves get "_" plus a new GUID appended to CardName.
                Entity.CardName = obj.IsFromUI ? obj.CardName +"_" + Guid.NewGuid().ToString():obj.CardName;
                Entity.DisplayName = obj.DisplayName;
                Entity.AppliedColumn = obj.AppliedColumn;
                Entity.AssignColumn = obj.AssignColumn;
                Entity.IsDivideGroup = obj.IsDivideGroup;
                Entity.TemplateText = obj.TemplateText;
                Entity.ReportId = obj.ReportId;
                Entity.DisplayModeTypeId = obj.DisplayModeTypeId;
                Entity.remoteid = obj.RemoteId;
                // A StatusId of 0 is stored as 1.
                Entity.statusid = obj.StatusId == 0 ? 1 : obj.StatusId;
                Entity.ViewAll = obj.ViewAll;
                
                var _result = await _repository.SaveAsync(request, Entity);

                if (_result.Status == ResponseStatus.Success)
                {
                    if (requestTemplateView.StartedLocal)
                        await request.CommitTransactionAsync(nameof(SaveCardViewAsync));

                    return ActionResponse<CardView>.CreateSuccessResponse(
                        "ReportCard Saved Successfully",
                        new CardView { CardViewId = _result.Result.__Id });
                }
                else
                {
                    if (requestTemplateView.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(SaveCardViewAsync));

                    return ActionResponse<CardView>.CreateErrorResponse("417",
                        "ReportCard Save failed");
                }
            }
        }

        /// <summary>
        /// Admins get every viewer type of the report. Other callers are also restricted to the ids
        /// that ViewerPermissionsAsync grants, which reads the caller's roles through
        /// request.Identity.
        /// </summary>
        public async Task<SelectResponse<List<ViewerType>>> GetViewerTypesAsync(SelectRequest request, long ReportId)
        {
            var exp = request.Filter();
            if (!request.Identity.IsAdmin)
            {
                var viewerIds = await ViewerPermissionsAsync(request, ReportId);
                // The Select and ToList steps only turn the id list into the array that Exp.In
                // takes.
                exp &= Exp.In(ViewerType.Property.ViewerId.ToString(), viewerIds.Select(x => x).ToList().ToArray());
            }
            exp &= Exp.Eq(ViewerType.Property.ReportId.ToString(), ReportId);
            request.Filter(exp);
            return await GetListAsync<ViewerType>(request);
        }

        /// <summary>
        /// A zero ViewerId or ReportId adds no condition for that field; with both zero, only the
        /// incoming filter applies.
        /// </summary>
        public async Task<SelectResponse<ViewerType>> GetViewerTypeAsync(SelectRequest request, long ReportId, long ViewerId)
        {
            var exp = request.Filter();
            if (ViewerId != 0)
                exp &= Exp.Eq(ViewerType.Property.ViewerId.ToString(), ViewerId);
            if (ReportId != 0)
                exp &= Exp.Eq(ViewerType.Property.ReportId.ToString(), ReportId);
            request.Filter(exp);
            return await GetSingleAsync<ViewerType>(request);
        }

        /// <summary>
        /// Same optional conditions as GetViewerTypeAsync, but returns a list and keeps only rows
        /// with StatusId 1.
        /// </summary>
        public async Task<SelectResponse<List<ViewerType>>> GetViewerTypesAsync(SelectRequest request, long ReportId, long ViewerId)
        {
            var exp = request.Filter();
            if (ViewerId != 0)
                exp &= Exp.Eq(ViewerType.Property.ViewerId.ToString(), ViewerId);

            if (ReportId != 0)
                exp &= Exp.Eq(ViewerType.Property.ReportId.ToString(), ReportId);
            exp &= Exp.Eq(ViewerType.Property.StatusId.ToString(), 1);
            request.Filter(exp);
            return await GetListAsync<ViewerType>(request);
        }

        /// <summary>
        /// Finds a viewer by exact name within one report; both conditions are always applied.
        /// </summary>
        public async Task<SelectResponse<ViewerType>> GetViewerTypeAsync(SelectRequest request, long ReportId, string ViewerName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(ViewerType.Property.ViewerName.ToString(), ViewerName);
            exp &= Exp.Eq(ViewerType.Property.ReportId.ToString(), ReportId);
            request.Filter(exp);
            return await GetSingleAsync<ViewerType>(request);
        }

        /// <summary>
        /// Checks the ids, refuses deletion while the viewer is a report default, then removes its
        /// role rows and the entity for its type inside one transaction. The checks run before any
        /// transaction is opened.
        /// </summary>
        public async Task<ActionResponse<ViewerType>> DeleteViewerAsync(ActionRequest request, long ReportId, long ViewerId, int ViewerTypeId)
        {
            //Get report table as viewer can only delete based on their report
            var srequest = SelectRequest.FromRequest(request);

            var reportManager = DependencyConfig.Resolve<IReportManager>();

            // Each zero id is rejected with code "402" and its own message, checked in the order
            // ReportId, ViewerId, ViewerTypeId.
            if (ReportId == 0)
            {
                return ActionResponse<ViewerType>.CreateErrorResponse("402", "ReportId Is Invalid");
            }

            if (ViewerId == 0)
            {
                return ActionResponse<ViewerType>.CreateErrorResponse("402", "ViewerId Is Invalid");
            }

            if (ViewerTypeId == 0)
            {
                return ActionResponse<ViewerType>.CreateErrorResponse("402", "ViewerTypeId Is Invalid");
            }

            // report as viewer should not delete        
            var response = await reportManager.GetReportAsync(srequest, ReportId);
            // If the report cannot be loaded or the call fails, the default checks are skipped and
            // deletion proceeds.
            if (response.Result != null && response.Status == ResponseStatus.Success)
            {
                // Checked in the order ViewerId, DesktopViewerId, MobileViewerId. A viewer that is
                // both ViewerId and DesktopViewerId gets only the first message.
                if (response.Result.ViewerId == ViewerId)
                {
                    return ActionResponse<ViewerType>.CreateErrorResponse("400",
                                    "Please remove viewer as default for both mobile and desktop and try again.");
                }
                if (response.Result.DesktopViewerId == ViewerId)
                {
                    return ActionResponse<ViewerType>.CreateErrorResponse("400",
                                    "Please remove viewer as default for desktop and try again.");
                }
                if (response.Result.MobileViewerId == ViewerId)
                {
                    return ActionResponse<ViewerType>.CreateErrorResponse("400",
                                    "Please remove viewer as default for mobile and try again.");
                }
            }

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync(nameof(DeleteViewerAsync)))
            {
                //Delete Viewer  permission in Viewer Role table
                var res = await DeleteViewerRolesAsync(request, ViewerId);

                // The error path returns without calling commit or rollback; the using block
                // disposes the transaction.
                if (res.Status == ResponseStatus.Error) return ActionResponse<ViewerType>.CreateErrorResponse("402", "Something went wrong in deleting viewer roles");

                // Same type mapping as elsewhere. An id outside 2 to 5 deletes no entity, although
                // the role rows were already removed above.
                switch (ViewerTypeId)
                {
                    case 4:
                        await _repository.DeleteAsync<MapViewEntity>(request, ViewerId);
                        break;

                    case 3:
                        await _repository.DeleteAsync<CalendarViewEntity>(request, ViewerId);
                        break;

                    case 5:
                        await _repository.DeleteAsync<CardViewEntity>(request, ViewerId);
                        break;
                    case 2:
                        await _repository.DeleteAsync<TemplateViewEntity>(request, ViewerId);
                        break;
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync(nameof(DeleteViewerAsync));

                return ActionResponse<ViewerType>.CreateSuccessResponse("Viewer Sucessfully deleted");
            }
        }

        /// <summary>
        /// Matches on ViewerId only, so a viewer is found whatever its report or status.
        /// </summary>
        private async Task<SelectResponse<ViewerType>> GetViewerAsync(SelectRequest request, long ViewerId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(ViewerType.Property.ViewerId.ToString(), ViewerId);
            request.Filter(exp);
            return await GetSingleAsync<ViewerType>(request);
        }

        /// <summary>
        /// Runs the stored procedure sp_deleteviewers with a single reportid parameter on the
        /// request's connection and returns the integer that ExecuteAsync gives back. No
        /// transaction is begun here.
        /// </summary>
        public async Task<int> DeleteViewers(ActionRequest request, long reportId)
        {
            return await _dbContext.ExecuteAsync(GetConnection(request), "sp_deleteviewers",
                        Ellano.Data.Enums.InstructionType.Procedure, new List<Ellano.Data.Parameter> {
                                    new Ellano.Data.Parameter("reportid", reportId)

                        });
        }
        /// <summary>
        /// Thin wrapper kept next to the API method that calls it.
        /// </summary>
        public async Task<ActionResponse> AddViewRoleAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.ViewerRole obj)
        {            
            return await AddRoleToViewerAsync(request, obj);
        }
        /// <summary>
        /// The viewer condition is always applied; the report condition is added only for ReportId
        /// greater than 0. DeleteViewerRolesAsync passes 0 to get the viewer's rows across all
        /// reports.
        /// </summary>
        public async Task<SelectResponse<List<ViewerRole>>> GetViewerRolesAsync(SelectRequest request, long ViewerId, long ReportId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Ellano.Platform.Analytics.Infos.ViewerRole.Property.ViewerId.ToString(), ViewerId);
            if (ReportId > 0)
                exp &= Exp.Eq(Ellano.Platform.Analytics.Infos.ViewerRole.Property.ReportId.ToString(), ReportId);

            request.Filter(exp);
            return await GetListAsync<ViewerRole>(request);
        }

        /// <summary>
        /// With ReportId 0, no condition is added and every role row allowed by the incoming filter
        /// is returned.
        /// </summary>
        public async Task<SelectResponse<List<ViewerRole>>> GetViewerRolesAsync(SelectRequest request, long ReportId)
        {
            if (ReportId != 0)
            {
                var exp = request.Filter();
                exp &= Exp.Eq(ViewerRole.Property.ReportId.ToString(), ReportId);
                request.Filter(exp);
            }
            return await GetListAsync<ViewerRole>(request);
        }

        /// <summary>
        /// Turns a viewer's role rows into request objects carrying the role name and permission
        /// flags. Rows whose role or viewer cannot be found are left out. ViewerId and ReportId are
        /// not copied onto the results.
        /// </summary>
        public async Task<List<Ellano.Platform.Analytics.Requests.ViewerRole>> GetViewerRolesRequestObjAsync(SelectRequest request, long ViewerId, long ReportId)
        {
            var _identityManager = DependencyConfig.Resolve<IIdentityManager>();
          
            var roles = new List<Ellano.Platform.Analytics.Requests.ViewerRole>();
            var ViewerRoles = await GetViewerRolesAsync(request, ViewerId, ReportId);

            if (ViewerRoles.Result != null)
            {
                for (int i = 0; i < ViewerRoles.Result.Count; i++)
                {
                    var vrole = ViewerRoles.Result[i];
                    // One role lookup and one viewer lookup per row, so the number of calls grows
                    // with the number of role rows.
                    var roleRespones = await _identityManager.GetRoleAsync(request, vrole.RoleId);
                    var vwrInfoRes = await GetViewerTypeAsync(request, vrole.ReportId, vrole.ViewerId);
                    if (roleRespones.Result != null && vwrInfoRes.Result != null)
                    {
                        roles.Add(new Requests.ViewerRole
                        {
                            RoleName = roleRespones.Result != null ? roleRespones.Result.RoleName : "",
                            ChangeViewer = (vrole.ChangeViewer),
                            ViewViewer = (vrole.ViewViewer),
                            ExcludeViewViewer = (vrole.ExcludeViewViewer),
                            IsReportPermissions = (vrole.IsReportPermissions),
                            RoleId = (vrole.RoleId)
                        });
                    }
                }

            }
            return roles;
        }
        /// <summary>
        /// Updates the role row for this ViewerId and RoleId pair, or creates one, copying the
        /// flags from obj. ReportId is stored but not used to find the row.
        /// </summary>
        public async Task<ActionResponse> AddRoleToViewerAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.ViewerRole obj)
        {
            var entity = new ViewerRoleEntity();

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync(nameof(AddRoleToViewerAsync)))
            {
                var sRequest = SelectRequest.FromRequest(request);
                var info = new SelectResponse<ViewerRole>();
                var exp = sRequest.Filter();

                // The lookup key is viewer plus role, so a second save for the same pair
                // overwrites the first row even if its ReportId differs.
                exp &= Exp.Eq(ViewerRole.Property.ViewerId.ToString(), obj.ViewerId)
                    & Exp.Eq(ViewerRole.Property.RoleId.ToString(), obj.RoleId);

                sRequest.Filter(exp);
                long ReportRoleId = 0;

                info = await GetSingleAsync<ViewerRole>(sRequest);

                //Fetch by repo
                if (info.Result != null)
                {
                    // A matching row with a non-zero id is reloaded as an entity so that the save
                    // updates it in place.
                    if (info.Result.ViewerRoleId != 0)
                        entity = await _repository.GetAsync<ViewerRoleEntity>(sRequest, info.Result.ViewerRoleId);
                    ReportRoleId = info.Result.ViewerRoleId;
                }

                // No match, or a match with id 0, starts a fresh entity marked new.
                if (ReportRoleId == 0)
                {
                    entity = new ViewerRoleEntity() { __IsNewEntity = true };
                }
                else
                {
                    entity.__Id = info.Result.ViewerRoleId;
                }

                entity.ViewViewer = obj.ViewViewer;
                // ChangeViewer is always stored as false, whatever obj carries.
                entity.ChangeViewer = false;
                entity.ExcludeViewViewer = obj.ExcludeViewViewer;
                entity.ReportId = obj.ReportId;
                entity.RoleId = obj.RoleId;
                entity.ViewerId = obj.ViewerId;
                entity.IsReportPermissions = obj.IsReportPermissions;

                // The save response is not checked; the method commits and reports success
                // afterwards.
                var response = await _repository.SaveAsync(request, entity);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync(nameof(AddRoleToViewerAsync));
            }

            return ActionResponse.CreateSuccessResponse("Viewer Permission Saved Successfully");
        }

        /// <summary>
        /// Builds a report, role and viewer match, combined with any existing filter, then deletes
        /// the single matching role row. The isView argument is not read in this method.
        /// </summary>
        private async Task<ActionResponse> RemoveRoleFromRoleAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.ViewerRole obj, bool isView)
        {
            var sRequest = new SelectRequest(request.Transaction)
            {
                Identity = request.Identity
            };
            var info = new SelectResponse<ViewerRole>();
            var exp = Exp.Eq(ViewerRole.Property.ReportId.ToString(), obj.ReportId);
            exp &= Exp.Eq(ViewerRole.Property.RoleId.ToString(), obj.RoleId);
            exp &= Exp.Eq(ViewerRole.Property.ViewerId.ToString(), obj.ViewerId);
            // The null check means the three conditions alone become the filter when the request
            // carries none.
            exp = sRequest.Filter() == null ? exp : sRequest.Filter() & exp;
            sRequest.Filter(exp);

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync(nameof(RemoveRoleFromRoleAsync)))
            {
                info = await GetSingleAsync<ViewerRole>(sRequest);
                // Commit runs only on the branch that deleted a row.
                if (info.Result != null)
                {
                    await _repository.DeleteAsync<ViewerRoleEntity>(request, info.Result.ViewerRoleId);

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync(nameof(RemoveRoleFromRoleAsync));
                }
                else if (info.Result == null && info.Status == ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync(nameof(RemoveRoleFromRoleAsync));
                    return ActionResponse.CreateErrorResponse("404", "Viewer permission removed successfully");
                }
               
            }
            return ActionResponse.CreateSuccessResponse("Viewer permission removed successfully", null);
        }
        /// <summary>
        /// Deletes one role row by id in its own transaction scope, or in the caller's when one is
        /// already open.
        /// </summary>
        public async Task<ActionResponse<ViewerRole>> DeleteViewerRoleAsync(ActionRequest request, long Id)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync(nameof(DeleteViewerRoleAsync)))
            {
                await _repository.DeleteAsync<ViewerRoleEntity>(request, Id);

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync(nameof(DeleteViewerRoleAsync));

                return ActionResponse<ViewerRole>.CreateSuccessResponse("Deleted");
            }
        }

        /// <summary>
        /// Loads all role rows of the viewer across reports and deletes them one at a time. Each
        /// result is ignored, and the method always reports success.
        /// </summary>
        public async Task<ActionResponse<ViewerRole>> DeleteViewerRolesAsync(ActionRequest request, long viewerId)
        {
            var srequest = SelectRequest.FromRequest(request);
            var viewerRolesResponse = await GetViewerRolesAsync(srequest, viewerId,0);

            if (viewerRolesResponse.Result != null && viewerRolesResponse.Status == ResponseStatus.Success && viewerRolesResponse.Result.Count > 0)
            {
                var viewerRoles = viewerRolesResponse.Result;

                for (int i = 0; i < viewerRoles.Count; i++)
                {
                    await DeleteViewerRoleAsync(request, viewerRoles[i].ViewerRoleId);
                }
            }
            return ActionResponse<ViewerRole>.CreateSuccessResponse("viewer roles sucessfully deleted");
        }
        /// <summary>
        /// Viewers of the report whose ViewAll flag is set.
        /// </summary>
        private async Task<SelectResponse<List<ViewerType>>> GetViewAllViewersAsync(SelectRequest request, long ReportId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(ViewerType.Property.ViewAll.ToString(), true);
            exp &= Exp.Eq(ViewerType.Property.ReportId.ToString(), ReportId);
            request.Filter(exp);
            return await GetListAsync<ViewerType>(request);
        }


        /// <summary>
        /// The role condition is ANDed onto the incoming filter, and then ExcludeViewViewer = true
        /// is ORed in. Exclusion rows therefore match even when they fail both the incoming filter
        /// and the role condition. With role 5, this returns role 5's rows plus every exclusion
        /// row.
        /// </summary>
        private async Task<SelectResponse<List<ViewerRole>>> GetViewerRolesByRoleIdAsync(SelectRequest request, long RoleId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(ViewerRole.Property.RoleId.ToString(), RoleId);
            exp |= Exp.Eq(ViewerRole.Property.ExcludeViewViewer.ToString(), true);
            request.Filter(exp);
            return await GetListAsync<ViewerRole>(request);
        }

        /// <summary>
        /// Collects the viewer ids the current user may see. A user with no roles gets an empty
        /// list. Otherwise the list has the report's ViewAll viewers that have no role rows, plus
        /// viewers granted through the user's roles.
        /// </summary>
        private async Task<List<long>> ViewerPermissionsAsync(SelectRequest srequest, long ReportId)
        {
            var _identityManager = DependencyConfig.Resolve<IIdentityManager>();
            var exp = srequest.Filter();
            var viewerIds = new List<long>();

            var userroles = await _identityManager.GetUserRolesAsync(srequest, srequest.Identity.UserId);
            if (userroles.Result != null && userroles.Result.Count > 0)
            {
                long viewerid = 0;

                var viewers = await GetViewAllViewersAsync(srequest, ReportId);
                if (viewers.Result != null && viewers.Result.Count != 0)
                {
                    for (int i = 0; i < viewers.Result.Count; i++)
                    {
                        var rpt = viewers.Result[i];
                        var vroles = await GetViewerRolesAsync(srequest, rpt.ViewerId, rpt.ReportId);
                        // A ViewAll viewer is granted automatically only when no role row at all
                        // exists for it within the report.
                        if (vroles.Result != null && vroles.Result.Count == 0)
                        {
                            viewerid = rpt.ViewerId;
                            // List.Find returns 0 when nothing matches, so Find(...) == 0 means
                            // the id is not yet in the list. This only works because a viewerid of
                            // 0 is ruled out first.
                            if (viewerid != 0 && viewerIds.Find(x => x == viewerid) == 0)
                            {
                                viewerIds.Add(viewerid);
                            }
                        }
                    }
                }

                for (int i = 0; i < userroles.Result.Count; i++)
                {
                    var ur = userroles.Result[i];
                    var viewerroles = await GetViewerRolesByRoleIdAsync(srequest, ur.RoleId);
                    if (viewerroles.Result != null && viewerroles.Result.Count != 0)
                    {
                        for (int j = 0; j < viewerroles.Result.Count; j++)
                        {
                            var v = viewerroles.Result[j];
                            // Reset for each row so that an id from the previous row cannot be
                            // added again.
                            viewerid = 0;
                            var viewer = await GetViewerAsync(srequest, v.ViewerId);
                            var viewAll = viewer.Result != null ? viewer.Result.ViewAll : false;

                            // An exclusion row grants its viewer only when the row's role differs
                            // from the user's role; a ViewViewer row grants its viewer directly.
                            // For example, for a user in role 3: {role 3, viewer 10, view} adds
                            // 10, {role 8, viewer 12, exclude} adds 12, and {role 3, viewer 14,
                            // exclude} adds nothing.
                            if ((v.ExcludeViewViewer && viewAll) || (v.ExcludeViewViewer))
                            {
                                if (!(v.RoleId == ur.RoleId))
                                {
                                    viewerid = v.ViewerId;
                                }
                            }
                            else if (v.ViewViewer)
                            {
                                viewerid = v.ViewerId;
                            }

                            if (viewerid != 0 && viewerIds.Find(x => x == viewerid) == 0)
                                viewerIds.Add(viewerid);
                        }
                    }
                }
            }
            return viewerIds;
        }

        /// <summary>
        /// Maps stored template info objects to request objects, for example to feed the save
        /// methods. A null input gives an empty list. The reportId argument is not read.
        /// </summary>
        public List<Ellano.Platform.Analytics.Requests.TemplateView> GetTemplates(List<Ellano.Platform.Analytics.Infos.TemplateView> templates, long reportId)
        {
            List<Ellano.Platform.Analytics.Requests.TemplateView> templreq = new List<Ellano.Platform.Analytics.Requests.TemplateView>();
            if (templates != null)
            {
                foreach (var item in templates)
                {
                    {
                        // DisplayName falls back to the trimmed TemplateName when empty, and
                        // RemoteId is taken from VersionGuid.
                        templreq.Add(new Ellano.Platform.Analytics.Requests.TemplateView
                        {
                            FooterText = item.FooterText,
                            Js = item.Js,
                            DisplayModeTypeId = item.DisplayModeTypeId,
                            TemplateName = item.TemplateName.Trim(),
                            DisplayName = string.IsNullOrEmpty(item.DisplayName) ? item.TemplateName.Trim() : item.DisplayName,
                            EnableCardMode = item.EnableCardMode,
                            EnableSubTemplatesMode = item.EnableSubTemplatesMode,
                            HeaderText = item.HeaderText,
                            IsCarousel = item.IsCarousel,
                            IsDefault = item.IsDefault,
                            PageSize = item.PageSize,
                            TemplateText = item.TemplateText,
                            RemoteId = item.VersionGuid,
                            PrintFooterText = item.PrintFooterText,
                            PrintHeaderText = item.PrintHeaderText,
                            PrintTemplateText = item.PrintTemplateText,
                            SubTemplates = item.SubTemplates,
                            TemplateViewId = item.TemplateViewId,
                            ViewAll = item.ViewAll

                        });
                    }
                }
            }
            return templreq;
        }

        /// <summary>
        /// Maps map-view info objects to request objects; a null input gives an empty list.
        /// </summary>
        public List<Ellano.Platform.Analytics.Requests.MapView> GetMaps(List<Ellano.Platform.Analytics.Infos.MapView> maps)
        {
            List<Ellano.Platform.Analytics.Requests.MapView> mapview = new List<Ellano.Platform.Analytics.Requests.MapView>();
            if (maps != null)
            {
                foreach (var item in maps)
                {
                    {
                        // MapName is trimmed, and an empty DisplayName falls back to it.
                        mapview.Add(new Ellano.Platform.Analytics.Requests.MapView
                        {
                            MapName = item.MapName.Trim(),
                            LatColumn = item.LatColumn,
                            LngColumn = item.LngColumn,
                            StatusId = item.StatusId,
                            DisplayModeTypeId = item.DisplayModeTypeId,
                            DetailTemplateText = item.DetailTemplateText,
                            DisplayName = string.IsNullOrEmpty(item.DisplayName) ? item.MapName.Trim() : item.DisplayName,
                            FooterTemplateText = item.FooterTemplateText,
                            TemplateText = item.TemplateText,
                            HeaderTemplateText = item.HeaderTemplateText,
                            ViewAll = item.ViewAll,
                            ReportId = item.ReportId,
                            MapViewId = item.MapViewId
                        });
                    }
                }
            }
            return mapview;
        }

        /// <summary>
        /// Maps calendar info objects to request objects; a null input gives an empty list.
        /// </summary>
        public List<Ellano.Platform.Analytics.Requests.CalendarView> GetCalenders(List<Ellano.Platform.Analytics.Infos.CalendarView> calenders)
        {
            List<Ellano.Platform.Analytics.Requests.CalendarView> cals = new List<Ellano.Platform.Analytics.Requests.CalendarView>();
            if (calenders != null)
            {
                foreach (var item in calenders)
                {
                    {
                        // CalendarName is trimmed, and an empty DisplayName falls back to it.
                        cals.Add(new Ellano.Platform.Analytics.Requests.CalendarView
                        {
                            CalendarName = item.CalendarName.Trim(),
                            DisplayName = string.IsNullOrEmpty(item.DisplayName) ? item.CalendarName.Trim() : item.DisplayName,
                            CalendarViewId = item.CalendarViewId,
                            FromDateColumn = item.FromDateColumn,
                            ToDateColumn = item.ToDateColumn,
                            DisplayModeTypeId = item.DisplayModeTypeId,
                            ValueColumn = item.ValueColumn,
                            ViewAll = item.ViewAll,
                            TextColumn = item.TextColumn,
                            StatusId = item.StatusId,
                            ReportId = item.ReportId
                        });
                    }
                }
            }

            return cals;
        }

        /// <summary>
        /// Maps card info objects to request objects; a null input gives an empty list.
        /// </summary>
        public List<Ellano.Platform.Analytics.Requests.CardView> GetCards(List<Ellano.Platform.Analytics.Infos.CardView> cards)
        {
            List<Ellano.Platform.Analytics.Requests.CardView> crds = new List<Ellano.Platform.Analytics.Requests.CardView>();
            if (cards != null)
            {
                foreach (var item in cards)
                {
                    {
                        // CardName is trimmed, and an empty DisplayName falls back to it. StatusId
                        // is not copied, so the save method will store status 1 for these cards.
                        crds.Add(new Ellano.Platform.Analytics.Requests.CardView
                        {
                            CardName = item.CardName.Trim(),
                            AppliedColumn = item.AppliedColumn,
                            DisplayModeTypeId = item.DisplayModeTypeId,
                            DisplayName = string.IsNullOrEmpty(item.DisplayName) ? item.CardName.Trim() : item.DisplayName,
                            AssignColumn = item.AssignColumn,
                            ViewAll = item.ViewAll,
                            IsDivideGroup = item.IsDivideGroup,
                            TemplateText = item.TemplateText,
                            ReportId = item.ReportId,
                            CardViewId = item.CardViewId
                        });
                    }
                }
            }

            return crds;
        }
    }
}
