/*
 * Imports a batch of apps inside one request transaction and exports an app's hierarchy either as
 * objects or as XML. On import, apps are sorted by AppIndex and each one is built through
 * BuildImportAppAsync. The installed-app table is then re-queried so child apps can be linked to
 * their parent row in one update, and the transaction is committed. Portlets and portability
 * providers are imported afterwards, per installed app, and their problems are gathered into a
 * single error list rather than aborting. On export, each app is built through
 * BuildAppRequestAsync in AppIndex order and, unless duplicating, serialized with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

using Ellano.Data.Sql;
using Ellano.Data.Expressions;

using Ellano.Platform.Data;
using Ellano.Platform.Objects;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Providers;
using Ellano.Dependency;
using Ellano.Platform.Portability.Managers;
using Ellano.Platform.Analytics.Resources;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        //import method
        public async Task<ActionResponse<List<string>>> ImportAppAsync(ActionRequest request, bool IsDuplicate, List<App> obj)
        {
            List<string> errors = new List<string>();
            // The transaction may belong to an outer caller; every commit and rollback below is
            // guarded by StartedLocal, so only a transaction opened here is ended here.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    SelectRequest srequest = SelectRequest.FromRequest(request);

                    ActionResponse<string> result = new ActionResponse<string>();
                    var parentAppUniqueKey = string.Empty;
                    InstalledApp parentAppInfo = null;
                    List<string> appUniqueKeys = new List<string>();
                    InstalledApp appInfo = null;
                    List<InstalledApp> appInfos = new List<InstalledApp>();
                    // Sorting by AppIndex fixes the processing order. In duplicate mode, a
                    // parent's rewritten key only reaches children that are built after it.
                    var appsdata = obj.OrderBy(res => res.AppIndex).ToList();
                    if (obj.Count > 0)
                    {
                        // Only the first non-empty parent key is used, so the batch is treated as
                        // having at most one parent app.
                        parentAppUniqueKey = appsdata.Where(w => !string.IsNullOrEmpty(w.ParentAppUniqueKey.StaticKey)).Select(s => s.ParentAppUniqueKey.StaticKey.ToString()).FirstOrDefault();
                        appUniqueKeys = appsdata.Select(s => s.AppUniqueId).ToList();
                        if (!string.IsNullOrEmpty(parentAppUniqueKey))
                            appUniqueKeys.Add(parentAppUniqueKey);

                        // Looks up which incoming apps, and the parent, already exist, so each
                        // item can be flagged as new or existing before it is built.
                        srequest.Filter(Exp.In(InstalledApp.Property.UniqueId.ToString(), appUniqueKeys));

                        var appInfosList = await GetInstalledAppsAsync(srequest);
                        appInfos = appInfosList.Result;
                        if (!string.IsNullOrEmpty(parentAppUniqueKey) && appInfos.Count > 0 && appInfos.Exists(a => a.UniqueId == parentAppUniqueKey))
                        {
                            parentAppInfo = appInfos.Where(w => w.UniqueId == parentAppUniqueKey).FirstOrDefault();
                        }


                        foreach (var item in appsdata)
                        {
                            appInfo = null;
                            if (!string.IsNullOrEmpty(item.ParentAppUniqueKey.StaticKey))
                            {
                                // If the parent is not installed yet, 0 is stored for now. The
                                // bulk update after the loop writes the real InstalledAppId.
                                item.ParentAppId = parentAppInfo == null ? 0 : parentAppInfo.InstalledAppId;
                            }

                            if (!(appInfos != null && appInfos.Count != 0 && appInfos.Any(a => a.UniqueId == item.AppUniqueId)))
                            {
                                item.IsNewImport = true;
                            }

                            if (IsDuplicate)
                            {
                                item.OldAppUniqueId = item.AppUniqueId;
                                // New identities come from the title with spaces removed plus a
                                // fresh GUID, e.g. "Sales Hub" becomes "SalesHub_App_<guid>", so a
                                // copy never collides with the source app.
                                item.AppUniqueId = item.AppTitle.Replace(" ", "") + "_App_" + System.Guid.NewGuid().ToString();
                                item.AppKeyUniqueKey.StaticKey = item.AppTitle.Replace(" ", "") + "_AppKey_" + System.Guid.NewGuid().ToString();

                                // For a top-level app, every child in the batch that points at its
                                // old id is repointed to the new id.
                                if (string.IsNullOrEmpty(item.ParentAppUniqueKey.StaticKey)
                                    && appsdata.Exists(w => w.ParentAppUniqueKey.StaticKey == item.OldAppUniqueId))
                                {
                                    // Select is used only for its assignment side effect. ToList
                                    // forces the lazy query to run; without it no key would
                                    // change.
                                    appsdata.Where(w => w.ParentAppUniqueKey.StaticKey == item.OldAppUniqueId).Select(s => s.ParentAppUniqueKey.StaticKey = item.AppUniqueId).ToList();
                                }
                            }



                            result = await BuildImportAppAsync(request, IsDuplicate, item);
                            // An Error result aborts the whole import and undoes local work, while
                            // Fail only records a message and lets the next app continue.
                            if (result.Status == ResponseStatus.Error)
                            {
                                if (requestTrans.StartedLocal)
                                    await request.RollbackTransactionAsync();

                                return ActionResponse<List<string>>.CreateErrorResponse("1", result.Message);
                            }
                            else if (result.Status == ResponseStatus.Fail)
                            {
                                // The failure detail is taken from result.Result, not
                                // result.Message.
                                errors.Add("Error for " + item.AppTitle + " - app : " + result.Result);
                            }
                        }
                    }

                    // Recomputed after the loop because duplicate mode may have replaced both app
                    // ids and the parent key with new GUID-based values.
                    parentAppUniqueKey = appsdata.Where(w => !string.IsNullOrEmpty(w.ParentAppUniqueKey.StaticKey)).Select(s => s.ParentAppUniqueKey.StaticKey.ToString()).FirstOrDefault();
                    appUniqueKeys = appsdata.Select(s => s.AppUniqueId.Replace(" ", "")).ToList();
                    if (!string.IsNullOrEmpty(parentAppUniqueKey))
                        appUniqueKeys.Add(parentAppUniqueKey);

                    // A second lookup is needed so that apps created in the loop, and a parent
                    // imported in this same batch, have InstalledAppIds.
                    srequest.Filter(Exp.In(InstalledApp.Property.UniqueId.ToString(), appUniqueKeys));
                    var appsData = await GetInstalledAppsAsync(srequest);
                    appInfos = appsData.Result;
                    //need to update parent App info
                    if (!string.IsNullOrEmpty(parentAppUniqueKey))
                    {
                        if (appInfos != null && appInfos.Count > 0 && appInfos.Exists(a => a.UniqueId == parentAppUniqueKey))
                        {
                            parentAppInfo = appInfos.Where(w => w.UniqueId == parentAppUniqueKey).FirstOrDefault();
                        }

                        if (parentAppInfo == null)
                        {
                            errors.Add("Parent App Info Doesn't Exists");
                        }
                        else
                        {
                            //column parentappid      
                            List<string> ChildAppUniqueIds = appsdata.Where(s => !string.IsNullOrEmpty(s.ParentAppUniqueKey.StaticKey)).Select(s => s.AppUniqueId).ToList();
                            if (ChildAppUniqueIds != null && ChildAppUniqueIds.Count > 0)
                            {
                                // One update links all child apps to the parent, which also
                                // corrects the 0 written for children built before their parent
                                // existed.
                                Update update = new Update("ellano_installedapps")
                                  .Value(InstalledApp.Property.ParentAppId.ToString(), parentAppInfo.InstalledAppId)
                                  .Where(Exp.In(InstalledApp.Property.UniqueId.ToString(), ChildAppUniqueIds));
                                await _repository.ExecuteAsync(request, update);
                            }
                        }

                    }

                    // Committed before portlets are imported, so portlet or portability failures
                    // below cannot roll back the saved apps.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    //clear ellano_analytics.reportuniqueids
                    Variables.ReportUniqueIds.Clear();

                    if (result.Status != ResponseStatus.Error)
                    {
                        var _portletManager = DependencyConfig.Resolve<IPortletManager>();
                        for (int i = 0; i < appsdata.Count; i++)
                        {
                            appInfo = null;
                            App dr = appsdata[i];
                            List<Portlet> portlets = dr.Portlets;
                            // Portlets are imported only for apps found in the second lookup. Apps
                            // missing there are reported as not imported.
                            if (appInfos != null && appInfos.Count > 0 && appInfos.Exists(a => a.UniqueId == dr.AppUniqueId))
                            {
                                appInfo = appInfos.Where(w => w.UniqueId == dr.AppUniqueId).FirstOrDefault();
                            }

                            if (appInfo != null)
                            {
                                foreach (var portlet in portlets)
                                {
                                    // OldAppTitle comes from the installed row and NewAppTitle
                                    // from the incoming app, both without spaces.
                                    // ImportPortletAsync receives both titles, which differ in
                                    // duplicate or renamed imports.
                                    Portlet portletReq = new Portlet
                                    {
                                        PortletName = portlet.PortletName,
                                        PortetIndex = portlet.PortetIndex,
                                        PortletGroupId = portlet.PortletGroupId,
                                        GroupName = portlet.GroupName,
                                        PortletGroupName = portlet.PortletGroupName,
                                        IsMandatory = portlet.IsMandatory,
                                        IsTrackable = portlet.IsTrackable,
                                        PortletWidgets = portlet.PortletWidgets,
                                        Widgets = portlet.Widgets,
                                        AppUniqueId = dr.AppUniqueId,
                                        PortletStages = portlet.PortletStages,
                                        PortletRoles = portlet.PortletRoles,
                                        OldAppTitle = appInfo.AppTitle.Replace(" ", ""),
                                        NewAppTitle = dr.AppTitle.Replace(" ", ""),
                                        ViewAllStages = portlet.ViewAllStages,
                                        CommonFilters = portlet.CommonFilters,
                                        StructureDesigns = portlet.StructureDesigns,
                                        IsStructureEnabled = portlet.IsStructureEnabled
                                    }; portletReq.RemoteId = portlet.RemoteId;

                                    // Each portlet is imported on its own. An Error response adds
                                    // one message, while any other response appends its result
                                    // list to the errors.
                                    ActionResponse<List<string>> portletResponse = await _portletManager.ImportPortletAsync(request, portletReq, 0, IsDuplicate);
                                    if (portletResponse.Status == ResponseStatus.Error)
                                    {
                                        errors.Add("Error for " + portletReq.PortletName + " - portlet in " + appInfo.AppTitle + " - app : " + portletResponse.Message);
                                    }
                                    else
                                        errors.AddRange(portletResponse.Result);
                                }

                                //Import Portability Providers

                                if (!IsDuplicate && dr.PortabilityProviders != null && dr.PortabilityProviders.Count > 0)
                                {
                                    // Portability providers are skipped when duplicating, so only
                                    // a plain import brings them in.
                                    var portabilityResp = await _iportabilityManager.ImportPortabilityProviderAsync(request, dr.PortabilityProviders);
                                    if (portabilityResp.Status == ResponseStatus.Error)
                                    {
                                        errors.Add("Error In Portability for " + appInfo.AppTitle + " - app : " + portabilityResp.Message);
                                    }
                                }
                            }
                            else
                            {
                                errors.Add(dr.AppTitle + " - App Is Not Imported");
                            }
                        }
                    }
                    // Any collected message, including ones from portlet results, turns the whole
                    // response into Fail with the full list.
                    if (errors.Count > 0)
                    {
                        return new ActionResponse<List<string>>() { Status = ResponseStatus.Fail, Result = errors };
                    }
                    else
                    {
                        errors.Add(result.Message);
                        // On success the payload and message come from the last app's build result
                        // only.
                        return ActionResponse<List<string>>.CreateSuccessResponse(result.Result, errors);
                    }

                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    // Any exception rolls back a locally started transaction and returns the
                    // message with its stack trace under code "404".
                    return ActionResponse<List<string>>.CreateErrorResponse("404", ex.Message + "\n" + ex.StackTrace);
                }
            }
        }

        public async Task<object> ExportAppAsync(SelectRequest srequest, long InstalledAppId, bool IsDuplicate)
        {
            // Loads the installed app for InstalledAppId together with the apps returned for it by
            // index, and each one is rebuilt below.
            var AppsInfo = await GetAllAppsbyindexAsync(srequest, InstalledAppId);

            List<App> Apps = new List<App>();
            if (AppsInfo.Result.Count > 0)
            {
                var appsindexdata = AppsInfo.Result.OrderBy(obj => obj.AppIndex);
                foreach (InstalledApp app in appsindexdata)
                {


                    // The first app that fails to build stops the export and returns only that
                    // error.
                    SelectResponse<App> response = await BuildAppRequestAsync(srequest, app.InstalledAppId, IsDuplicate, app.AppIndex);
                    if (response.Status == ResponseStatus.Error)
                    {
                        return new SelectResponse
                        {
                            Status = ResponseStatus.Error,
                            Message = response.Message
                        };
                    }

                    Apps.Add(response.Result);

                }
            }

            if (IsDuplicate)
            {
                // Duplicate mode returns the App objects directly, without serializing them and
                // without clearing ReportUniqueIds.
                return new SelectResponse<List<App>> { Result = Apps };
            }
            Variables.ReportUniqueIds.Clear();
            string xmlData = "";
            using (StringWriter stringWriter = new StringWriter())
            {
                // XmlSerializer writes the list into a StringWriter, which is UTF-16, so the XML
                // declaration says utf-16.
                var serializer = new XmlSerializer(typeof(List<App>));
                serializer.Serialize(stringWriter, Apps);
                xmlData = stringWriter.ToString();

            }
            // Removes the utf-16 encoding attribute so the returned text does not declare an
            // encoding.
            xmlData = xmlData.Replace(@" encoding=""utf-16""", "");
            var xml = new XmlDocument();
            // Reloading into XmlDocument discards the serializer's indentation whitespace, so
            // InnerXml gives compact markup that still has the declaration.
            xml.LoadXml(xmlData);

            return new SelectResponse { Result = xml.InnerXml };
        }
    }
}
