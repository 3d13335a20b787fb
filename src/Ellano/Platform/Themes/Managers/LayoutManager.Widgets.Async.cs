/*
 * Looks up widgets and keeps a widget's app provider rows in step with a comma-separated list of
 * installed app ids. WidgetAutoCompleteAsync narrows widgets by name and turns them into name and
 * id options. The two GetWidgetAsync overloads and GetWidgetsAsync each fetch a single widget by
 * id or unique id. SaveAppWidgetProvidersAsync works inside one transaction: it deletes provider
 * rows whose app is no longer listed, loads the listed installed apps, and then inserts or updates
 * a provider row for each. If a listed app is not installed, it rolls back and returns a 404
 * error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


using Ellano.Dependency;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Entities;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;

namespace Ellano.Platform.Themes.Managers
{
    partial class LayoutManager
    {
        [SelectMethod(ApiName = "Get Widgets", AppName = "platform",
            Description = "Get Widgets", UniqueName = "ellano_navigation_widgets_widgetautocomplete",
             MethodName = "widgetautocomplete", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> WidgetAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // A term of "undefined" is treated like no term, so the unfiltered list is returned;
            // otherwise the name match is ANDed onto whatever filter the request already holds.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();
                exp &= Exp.Like(Widget.Property.WidgetName.ToString(), term);
                srequest.Filter(exp);
            }
            var data = await GetWidgetsAsync(srequest);
            var options = new List<Option>();
            // With no matches, a single placeholder option with value "0" is returned, so the list
            // is never empty and TotalRecords is then 1, not 0.
            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.WidgetName, obj.WidgetId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", "0"));
            // TotalRecords counts the options built here, not the number of widgets matching the
            // filter.
            var responseResult = new SelectResponse<List<Option>>
            {
                Result = options,
                TotalRecords = options.Count
            };
            return responseResult;
        }


        [SelectMethod(ApiName = "Get Widget", AppName = "platform",
            Description = "Get Widget", UniqueName = "ellano_navigation_widgets_getwidget",
             MethodName = "getwiget", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "WidgetId")]
        public async Task<SelectResponse<Widget>> GetWidgetAsync(SelectRequest request, long WidgetId)
        {
            // This overload and the string overload below differ only in the column matched;
            // GetSingleAsync returns one widget.
            Exp exp = Exp.Eq(Widget.Property.WidgetId.ToString(), WidgetId);
            request.Filter(exp);
            return await GetSingleAsync<Widget>(request);
        }

        [SelectMethod(ApiName = "get widgetbyunique", AppName = "platform",
              Description = "get widgetbyunique", UniqueName = "ellano_platform_themes_widgets_getwidgetbyunique",
               MethodName = "getwidgetbyunique", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "UniqueId")]
        public async Task<SelectResponse<Widget>> GetWidgetAsync(SelectRequest request, string UniqueId)
        {
            Exp exp = Exp.Eq(Widget.Property.UniqueId.ToString(), UniqueId);
            request.Filter(exp);
            return await GetSingleAsync<Widget>(request);
        }

        public async Task<SelectResponse<Widget>> GetWidgetsAsync(SelectRequest request, long WidgetId)
        {
            Exp exp = Exp.Eq(Widget.Property.WidgetId.ToString(), WidgetId);
            // Unlike GetWidgetAsync, any existing filter is kept and the id match is ANDed onto
            // it, so a request already filtered elsewhere narrows the lookup further.
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);
            return await GetSingleAsync<Widget>(request);
        }



        /// <summary>
        /// Saves the app widget providers of a widget
        /// </summary>
        protected internal async Task<ActionResponse> SaveAppWidgetProvidersAsync(ActionRequest request, long WidgetId, Requests.Widget Obj)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            var appWidgetProvider = new AppWidgetProviderEntity();
            // A null or empty AppProviderIds skips all work, leaving existing provider rows
            // untouched, and success is still returned.
            if (!string.IsNullOrEmpty(Obj.AppProviderIds))
            {
                using (var reqTransaction = await request.BeginTransactionAsync())
                {

                    // Each comma-separated piece goes through long.Parse, so a piece that is not a
                    // number throws before anything is deleted; e.g. "3,7" gives [3, 7].
                    var appIdList = Obj.AppProviderIds.Split(',').Select(long.Parse).ToList();
                    var getAllAppWigetProviders = await GetAppWidgetProviderAsync(sRequest, WidgetId);
                    List<long> deletableProviders = new List<long>();
                    if (getAllAppWigetProviders.Result != null && getAllAppWigetProviders.Result.Count > 0)
                    {
                        // A stored provider is deleted when its InstalledAppId is not in the new
                        // list; e.g. stored apps 3 and 5 with the list "3,7" delete the row for 5
                        // and keep the row for 3.
                        deletableProviders = getAllAppWigetProviders.Result.Where(w =>
                            !appIdList.Any(a => a == w.InstalledAppId)).Select(s => s.AppWidgetProviderId).ToList();

                        foreach (var delitem in deletableProviders)
                        {
                            await _repository.DeleteAsync<AppWidgetProviderEntity>(request, Convert.ToInt64(delitem));
                        }
                    }

                    SelectResponse<List<InstalledApp>> appInfos = new SelectResponse<List<InstalledApp>>();
                    if (appIdList.Count > 0)
                    {

                        // sRequest was already used above to read the providers, so its filter is
                        // cleared before the IN filter on the listed app ids is set.
                        sRequest.Filter(null);
                        Exp exp = Exp.In(Ellano.Platform.Apps.Infos.InstalledApp.Property.InstalledAppId.ToString(), appIdList);
                        sRequest.Filter(exp);
                        appInfos = await _appManager.GetInstalledAppsAsync(sRequest);
                    }


                    foreach (long appId in appIdList)
                    {
                        // An id of 0 in the list is skipped without error.
                        if (appId != 0)
                        {
                            InstalledApp appInfo = null;
                            // An id that is not among the returned installed apps leaves appInfo
                            // null, which leads to the rollback branch below.
                            if (appInfos.Result.Any(a => a.InstalledAppId == appId))
                            {
                                appInfo = appInfos.Result.Where(w => w.InstalledAppId == appId).FirstOrDefault();
                            }

                            if (appInfo != null)
                            {
                                var appWigetProvider = new PortletWidgetProvider();
                                // The stored provider row for this app is reused when one exists,
                                // so saving the same list twice updates rows instead of adding
                                // duplicates.
                                if (getAllAppWigetProviders.Result.Any(a => a.InstalledAppId == appId))
                                {
                                    appWigetProvider = getAllAppWigetProviders.Result.Where(w => w.InstalledAppId == appId).FirstOrDefault();
                                }

                                // A widgetProviderId of 0 selects the insert branch; the id of a
                                // stored row selects the update branch.
                                var widgetProviderId = appWigetProvider == null ? 0 : appWigetProvider.AppWidgetProviderId;

                                if (widgetProviderId == 0)
                                {
                                    // A fresh entity is created for each new provider so nothing
                                    // carries over from a previously loaded provider.
                                    appWidgetProvider = new AppWidgetProviderEntity();
                                    appWidgetProvider.__IsNewEntity = true;
                                }
                                else
                                {
                                    appWidgetProvider = await _repository.GetAsync<AppWidgetProviderEntity>(sRequest, widgetProviderId);
                                    appWidgetProvider.__IsNewEntity = false;
                                }
                                appWidgetProvider.WidgetId = WidgetId;
                                appWidgetProvider.InstalledAppId = appInfo.InstalledAppId;
                                appWidgetProvider.AppUniqueId = appInfo.UniqueId;
                                await _repository.SaveAsync<AppWidgetProviderEntity>(request, appWidgetProvider);
                            }
                            else
                            {
                                // One missing app aborts the whole save, including deletions made
                                // earlier in this call, when this call opened the transaction; an
                                // outer transaction is left for its caller to resolve.
                                if (reqTransaction.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("404", Obj.WidgetName + "Widget saving failed : App does not exist");
                            }
                        }
                    }
                    // The local transaction is committed once, after every listed app has been
                    // saved.
                    if (reqTransaction.StartedLocal) await request.CommitTransactionAsync();

                }
            }
            // Success is returned both when the id list was empty and when every listed app was
            // saved.
            return ActionResponse.CreateSuccessResponse("200", null);
        }
    }
}
