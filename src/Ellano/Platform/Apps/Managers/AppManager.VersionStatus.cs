/*
 * Keeps the status and version of installed apps, analytics reports and dashboards in step, and
 * reports a tenant's version status back to the app store. UpdateStatusAndVersionAsync writes the
 * numeric status, the version and a UTC timestamp into the table that belongs to the given
 * DependentType. getVersionNameAsync reads the display title for the same three types.
 * SendStatusToMarketPlaceAsync posts the status to the store over HTTP and maps the store's JSON
 * reply onto an ActionResponse. The first two methods branch on DependentType in the same way, and
 * any other type gets an empty result.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Themes.Managers;

using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json;
using ResponseStatus = Ellano.Platform.Data.ResponseStatus;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        #region UpdateStatusAndVersionAsync Method
        public async Task<ActionResponse> UpdateStatusAndVersionAsync(ActionRequest request, string uniqueId, DependentType typeId, RowStatus statusId, string versionno)
        {
            // The enum is cast to its integer value because the statusid column is written as a
            // number.
            int statusid = (int)statusId;
            SelectRequest sRequest = SelectRequest.FromRequest(request);

            if(typeId == DependentType.App)
            {
                //app - installedapps
                Update updateApp = new Update("Ellano_Installedapps")
                 .Value("statusid", statusid)
                 .Value("appversion", versionno)
                 .Value("lastupdateddate", DateTime.UtcNow)
                 .Where(Exp.Eq("uniqueid", uniqueId));
                // Only rows whose uniqueid equals the argument are updated; the repository's
                // response is passed straight back to the caller.
                return await _repository.ExecuteAsync(request, updateApp);
            }
            else if(typeId == DependentType.Report)
            {
                //analytic report
                var updateReport = new Update("Ellanoanalytics_reports")
                .Value("statusid", statusid)
                .Value("versionno", versionno)
                .Value("lastupdateddate", DateTime.UtcNow).Where(Exp.Eq("uniqueid", uniqueId));
                return await _repository.ExecuteAsync(request, updateReport);
            }
            else if(typeId == DependentType.Dashboard)
            {
                //Dashboard
                var updateDashboard = new Update("ellano_portlets")
                .Value("statusid", statusid)
                .Value("versionno", versionno)
                .Value("lastupdateddate", DateTime.UtcNow).Where(Exp.Eq("remoteid", uniqueId));
                // Dashboard rows are matched on remoteid rather than uniqueid, so for this type
                // the uniqueId argument must carry the portlet's remote id.
                return await _repository.ExecuteAsync(request, updateDashboard);
            }
            // Types other than App, Report and Dashboard perform no write and return a freshly
            // constructed ActionResponse.
            return new ActionResponse();
        }
        #endregion
        #region getVersionNameAsync Method
        public async Task<string> getVersionNameAsync(ActionRequest request, string uniqueId, DependentType typeId)
        {
            // The portlet manager is resolved from the dependency container on each call, unlike
            // the report manager, which is held in a field.
            var _portletmanager = DependencyConfig.Resolve<IPortletManager>();
            SelectRequest sRequest = SelectRequest.FromRequest(request);

            switch (typeId)
            {
                case DependentType.App:
                    {
                        //app - installedapps
                        var appInfo = await GetInstalledAppAsync(sRequest, uniqueId);
                        // A missing app yields an empty string rather than null, so callers always
                        // receive a string.
                        return appInfo.Result!= null ? appInfo.Result.AppTitle : "";  
                    }                    
                case DependentType.Report:
                    {
                        //analytic report
                        var reportInfo = await _reportManager.GetReportAsync(sRequest, uniqueId);
                        return reportInfo.Result != null ? reportInfo.Result.ReportName : "";
                    }
                      
                case DependentType.Dashboard:
                    {
                        //Dashboard
                        var dashboardinfo = await _portletmanager.GetPortletByRemoteId(sRequest, uniqueId);
                        // The dashboard is looked up by remote id, which matches the key used when
                        // its status is updated.
                        return dashboardinfo.Result !=null ? dashboardinfo.Result.PortletName : "";                        
                    }
                default:
                    // Unknown types give an empty name instead of throwing.
                    return "";
            }
        }
        #endregion

        #region SendStatusToMarketPlaceAsync Method
        public async Task<ActionResponse> SendStatusToMarketPlaceAsync(ActionRequest request, long marketPlaceId, long versionid, RowStatus statusId)
        {
            //fetch appstore url & sessiontoken    
            var logDomain = ConfigurationRegistry.Configuration["AppStoreConfiguration:AppStoreUrl"];
            var sessionToken = ConfigurationRegistry.Configuration["AppStoreConfiguration:AppStoreSessionToken"];
            // The route carries the marketplace id, the tenant from the request identity, the
            // version id and the status as its integer. For example, status 2 and version 15 end
            // in "/latestversionid/15/statusid/2".
            var logUrl = $"apis/v4/galmelio/integrations/appstore/savetenantversionstatus/marketplaceid/{marketPlaceId}/tenantid/{request.Identity.TenantId}/latestversionid/{versionid}/statusid/{(int)statusId}";
            var client = new RestClient(logDomain);
            var restRequest = new RestRequest(logUrl, Method.Post);
            restRequest.AddHeader("Accept", "application/json");
            // If the session token is not configured, an empty Authorization header is sent
            // instead of none.
            restRequest.AddHeader("Authorization", sessionToken ?? "");
            // RestSharp's ExecuteAsync reports transport failures through the response rather than
            // by throwing, so the checks below handle both outcomes.
            RestResponse response = await client.ExecuteAsync(restRequest);            
            if (response.Content != null)
            {
                ActionResponse jsonObject = null;
                try
                {
                    // A body that is not valid JSON is swallowed here and leaves jsonObject null.
                    jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ActionResponse>(response.Content);
                }
                catch (Newtonsoft.Json.JsonException)
                {
                }
                if (jsonObject == null)
                {
                    // An unreadable body becomes a 417 error that carries the transport error
                    // message.
                    return ActionResponse.CreateErrorResponse("417", response.ErrorMessage);
                }
                if(jsonObject.Status == ResponseStatus.Success)
                {
                    return ActionResponse.CreateSuccessResponse(jsonObject.Message);
                }
                else if(jsonObject.Status == ResponseStatus.NoData)
                {
                    // NoData from the store is treated as success, the same as Success.
                    return ActionResponse.CreateSuccessResponse(jsonObject.Message);
                }
                else
                {
                    // Any other store status becomes a 417 error that carries the store's own
                    // message.
                    return ActionResponse.CreateErrorResponse("417", jsonObject.Message);
                }
                
            }
            
            // A response with no content at all is also reported as 417.
            return ActionResponse.CreateErrorResponse("417", response.ErrorMessage);
        }
        #endregion 

    }
}
