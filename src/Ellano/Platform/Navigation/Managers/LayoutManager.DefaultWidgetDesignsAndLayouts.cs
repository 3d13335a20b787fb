/*
 * Builds the default widget for an installed app, looks up widget designs and layouts, syncs
 * design rows from provider classes, and applies layout edits. GetDefaultWidget keeps the app's
 * configurations of certain types and filters them by permission for non-admins. It then runs the
 * app's report with one fixed parameter, and for non-admins sets ownership or follower-based
 * manager flags and attaches stage roles. RefreshDesigns creates an instance of each
 * IWidgetDesignProvider class found and creates or updates the design row with its unique name.
 * SaveLayout applies portlet and widget edits inside a transaction, committing only when it opened
 * that transaction itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ellano.Data;
using Ellano.Data.Entity;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Models;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Providers;
using Ellano.Platform.Navigation.Requests;
using Ellano.Core.Helpers;
using Ellano.Security.Principal;
using Newtonsoft.Json;

namespace Ellano.Platform.Navigation.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        /// <summary>
        /// Exposes GetDefaultWidget as a select API; the two ParamName entries are listed in the
        /// same order as the InstalledAppId and Parameter arguments.
        /// </summary>
        [SelectMethod(
               UniqueName = "ellano_navigation_defaultwidget_get",
               AppName = "platform",
               ApiName = "Default Widget",
               Description = "Get Default Widget Data",
               MethodName = "getdefaultwidget",
               ModuleName ="widgets",
               PackageName = "ellano",
               ParamName1 = "installedappid",
               ParamName2 = "parameter")]
        public SelectResponse<DefaultWidget> GetDefaultWidget(SelectRequest request, long InstalledAppId,string Parameter)
        {
            // req is built from the incoming request and serves most lookups, while request itself
            // has RoleSetting and AppPermissionId changed below for permission checks.
            var req = SelectRequest.FromRequest(request);
            var output = new DefaultWidget();
            try
            {
                // appConfigurations holds configurations of the accepted types; Pappconfiguration
                // holds only those the caller may see and becomes output.AppConfigurations.
                List<AppConfiguration> appConfigurations = new List<AppConfiguration>();
                List<AppConfiguration> Pappconfiguration = new List<AppConfiguration>();
                IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
                IDataListManager datalistManager = DependencyConfig.Resolve<IDataListManager>();
                IStageManager stageManager = DependencyConfig.Resolve<IStageManager>();
                var res = appManager.GetAppConfigurationsByAppId(request, InstalledAppId);
                var Installedapp = appManager.GetInstalledApp(req, InstalledAppId);
                foreach (var item in res.Result)
                {

                    // Only configuration types 2, 7, 9 and 10 are kept; all others are ignored.
                    if ((item.AppConfigType == 2 || item.AppConfigType == 7 || item.AppConfigType == 9)|| item.AppConfigType ==10)
                    {
                        appConfigurations.Add(item);

                    }
                   
                    
                }
                // When the installed app is not found, the response still succeeds but carries an
                // empty DefaultWidget with no data, template, configurations or stages.
                if(Installedapp.Result != null)
                {
                    var stageResult = stageManager.GetStages(req, InstalledAppId);
                    long reportId = Installedapp.Result.ReportId;
                    string defaultWidgettemplate = Installedapp.Result.DefaultWidgetTemplateText;
                    string defaultWidgetparam = Installedapp.Result.DefaultWidgetParameters;
                    string js = Installedapp.Result.Js;
                    foreach (var item in appConfigurations)
                    {
                        // The form id is resolved for each kept configuration and set to 0 when no
                        // form is linked.
                        IFormManager formManager = DependencyConfig.Resolve<IFormManager>();
                        var formRole = formManager.GetFormByAppConfiguration(request, item.AppConfigurationId);
                        item.FormId = formRole.Result == null ? 0 : formRole.Result.FormId;
                        // For non-admins, CheckPermission reads the RoleSetting and
                        // AppPermissionId just placed on request, and configurations at
                        // PermissionLevel.none are dropped. Admins get every configuration, and
                        // PermissionName is not filled in for them.
                        if (!request.Identity.IsAdmin)
                        {
                            request.RoleSetting = item.SystemName;
                            request.AppPermissionId = (item.AppPermissionId != 0) ? item.AppPermissionId : 0;
                            PermissionLevel permissionLevel = this.CheckPermission(request);
                            item.PermissionName = permissionLevel.ToString();
                            if(permissionLevel != PermissionLevel.none)
                            {
                                Pappconfiguration.Add(item);
                            }


                        }
                        else
                        {
                            Pappconfiguration.Add(item);
                        }
                        
                    }
                    // Clears the permission id left by the last configuration checked, so it is
                    // not carried into the report call that follows.
                    request.AppPermissionId = 0;
                    IReportManager reportManager = DependencyConfig.Resolve<IReportManager>();
                    
                    var reportViewer = new ReportViewer();
                    // Only the text before the first colon of DefaultWidgetParameters is used, as
                    // the parameter key: "orderid:x" gives the key "orderid", and a value with no
                    // colon is used whole. The value must be non-null, because Split is called on
                    // it directly.
                    var DefaultwidgetparameterSplit = Installedapp.Result.DefaultWidgetParameters.Split(':');
                    var Input = new List<HiddenParameters>();
                    // Binds the caller's Parameter to that key as a fixed value, so the report
                    // returns the record for this one parameter.
                    var DefaultWidgetparameter = new HiddenParameters()
                    {
                        Key = DefaultwidgetparameterSplit[0],
                        Value = Parameter,
                        ExpOp = (int)ExpressionOperator.Fixed
                    };
                    Input.Add(DefaultWidgetparameter);
                    reportViewer.ReportId = reportId;
                    // With IsJson set, the result's Data is a JSON string, which the ownership
                    // check below turns back into a DataTable.
                    reportViewer.IsJson = true;
                    reportViewer.IsDetail = true;
                    reportViewer.InputParameters = Input;
                    reportViewer.WidgetParameters = Installedapp.Result.DefaultWidgetParameters;
                    var reqActionRequest = ActionRequest.FromRequest(request);
                    // response is dynamic, so Result and Data are resolved at run time rather than
                    // checked by the compiler.
                    dynamic response = reportManager.GetTableData(reqActionRequest, reportViewer);
                    output.Data = response.Result.Data;
                    if (request.Identity.IsAdmin == false)
                    {
                        if(output.Data != null)
                        {
                            // Ownership is decided only when the report returns a createdby
                            // column, and then only the first row's createdby is compared with the
                            // caller's user id.
                            DataTable returnTable = (DataTable)JsonConvert.DeserializeObject(response.Result.Data, typeof(DataTable));
                            bool ColumnExists = returnTable.Columns.Contains("createdby");
                            if (ColumnExists == true)
                            {
                                
                                if (request.Identity.UserId == Convert.ToInt64(returnTable.Rows[0]["createdby"]))
                                {
                                    output.IsOwner = true;
                                }
                                else
                                {
                                    // When the caller is not the owner, the report's SQL is
                                    // rebuilt: the @dataquery placeholder is replaced by the data
                                    // list's query, with its double quotes turned into single
                                    // quotes.
                                    var reportResult = reportManager.GetReport(req, reportViewer.ReportId); ;
                                    var reportQuery = reportResult.Result.ReportQuery;
                                    var datalist = datalistManager.GetDataList(req, reportResult.Result.DataListId);
                                    var dataListQuery = datalist.Result.QueryString.Replace("\"", "'");
                                    ConnectionInfo connectionInfo = GetConnection(request);
                                    var result = reportQuery.Replace("@dataquery", dataListQuery);
                                    Select dataSelect = new Select()
                                     .FromQuery(result.ToString())
                                     .AllColumns();
                                    // Selects the distinct follow ids whose following user has the
                                    // caller as a parent in the follower-parents view.
                                    Select followsQuery = new Select("vw_ellanocommunications_followers_perm f").Columns("f_followid").Distinct().InnerJoin("vw_ellanocommunications_followerparents_perm fp", Exp.And(Exp.EqColumns("fp.fp_userid", "f.f_userid"), Exp.Eq("fp.fp_parentid", request.Identity.UserId)));
                                    // Inner-joins the report rows to those follow ids as "fq". The
                                    // condition refers to the report rows by the alias q, so only
                                    // records followed under the caller survive.
                                    followsQuery = dataSelect.InnerJoin(followsQuery, "fq", Exp.EqColumns("fq.f_followid", "q.pk_id"));
                                    var query2 = followsQuery.ToString();
                                    List<Parameter> parameters = new List<Parameter>();
                                    // Fills parameters with the report's own parameter values,
                                    // including the default widget key bound to Parameter as a
                                    // fixed value.
                                    reportManager.GetParameters(req, ref parameters, reportViewer.ReportId, DefaultwidgetparameterSplit[0], Parameter, (int)ExpressionOperator.Fixed, 1);
                                    // The outer query also applies whatever filter is present in
                                    // req's settings.
                                    Exp filter = req.GetSettings().Filter;
                                    IDbContext _context = DependencyConfig.Resolve<IDbContext>();
                                    var query = new Select()
                                       .FromQuery(query2.ToString())
                                       .Where(filter)
                                       .AllColumns();

                                    // Parameters of the join (the caller's user id) and of the
                                    // filter are collected for the context's SQL dialect and
                                    // placed ahead of the report's parameters.
                                    List<Parameter> filterparams = followsQuery.GetParameters(_context.Dialect).Concat(query.GetParameters(_context.Dialect)).ToList();
                                    parameters = filterparams.Concat(parameters).ToList();
                                    var jsonResult = _context.GetJson(connectionInfo, query.ToString(), InstructionType.Sql, parameters);
                                    // Any non-empty JSON string returned by the follower query
                                    // marks the caller as a manager of the record.
                                    if (!string.IsNullOrEmpty(jsonResult.Data))
                                    {
                                        output.IsManager = true;
                                    }
                                }
                            }

                        }

                        
                        // Stage roles are attached only on the non-admin path; admins receive the
                        // stages without their StageRoles filled in.
                        if (stageResult.Result != null)
                        {
                            for (int i = 0; i < stageResult.Result.Count; i++)
                            {
                                // Roles are fetched once for each stage, and StageRoles is
                                // replaced only when at least one role comes back.
                                var roleresult = stageManager.GetchangestageRoles(request, stageResult.Result[i].StageId);
                                if (roleresult != null && roleresult.Result != null && roleresult.Result.Count > 0)
                                {
                                    stageResult.Result[i].StageRoles = (List<StageRole>)roleresult.Result;
                                }
                                
                            } 
                        }
                    }
                    output.TemplateText = defaultWidgettemplate;
                    output.Js = js;
                    output.AppConfigurations = Pappconfiguration;
                    output.Stages = stageResult.Result != null ? stageResult.Result : null;
                }
                
               
                SelectResponse<DefaultWidget> result1 = new SelectResponse<DefaultWidget>()
                {
                    Result = output
                };
                return result1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [SelectMethod(
                UniqueName = "ellano_navigation_apps_widgetdesigns_get",
                AppName = "platform",
                ApiName = "Get Widget Designs",
                Description = "Get Widget Designs by LayoutId",
                MethodName = "getwidgetdesigns",
                ModuleName = "widgets",
                PackageName = "ellano",
                ParamName1 = "WidgetLayoutId")]
        public SelectResponse<List<WidgetDesign>> GetWidgetDesigns(SelectRequest request, long WidgetLayoutId)
        {
            // Combines the layout condition with the request's existing filter by AND, so
            // conditions the caller already set are kept.
            var filter = request.Filter();
            filter &= Exp.Eq(WidgetDesign.Property.WidgetLayoutId.ToString(), WidgetLayoutId);

            request.Filter(filter);
           
            return GetList<WidgetDesign>(request);
        }

        public SelectResponse<WidgetDesign> GetWidgetDesign(SelectRequest request, long DesignId)
        {
            // Unlike GetWidgetDesigns, this passes only the id condition to request.Filter and
            // does not combine it with the request's current filter.
            request.Filter(Exp.Eq(WidgetDesign.Property.WidgetDesignId.ToString(), DesignId));
            return GetSingle<WidgetDesign>(request);
        }

        public SelectResponse<WidgetDesign> GetWidgetDesign(SelectRequest request, string DesignName)
        {
            // Lookup by display name; GetSingle returns one WidgetDesign for this name condition.
            request.Filter(Exp.Eq(WidgetDesign.Property.WidgetDesignName.ToString(), DesignName));
            return GetSingle<WidgetDesign>(request);
        }

        public SelectResponse<WidgetDesign> GetWidgetDesignByUniqueId(SelectRequest request, string UniqueName)
        {
            // Matches on UniqueName, which RefreshDesigns uses as the key tying a provider class
            // to its stored design row.
            request.Filter(Exp.Eq(WidgetDesign.Property.UniqueName.ToString(), UniqueName));
            return GetSingle<WidgetDesign>(request);
        }

        /// <summary>
        /// Syncs the stored widget designs with the provider classes found by reflection, all
        /// inside one transaction.
        /// </summary>
        public ActionResponse RefreshDesigns(ActionRequest request)
        {
            using (var reqTxn = request.BeginTransaction())
            {
                var providers = _reflectionHelper.FindClassesOfType<IWidgetDesignProvider>(false);

                // One SelectRequest is reused for every lookup. Each lookup sets its own filter on
                // it before querying, so the condition from the previous lookup is not used.
                var selRequest = SelectRequest.FromRequest(request);

                foreach (var provider in providers)
                {
                    // Passing true lets Activator create the provider even when its parameterless
                    // constructor is not public.
                    var widgetDesignProvider = (IWidgetDesignProvider)Activator.CreateInstance(provider, true);
                    var widgetLayout = GetWidgetLayout(selRequest, widgetDesignProvider.WidgetLayoutUniqueName);
                    var checkWidgetDesign = GetWidgetDesignByUniqueId(selRequest, widgetDesignProvider.UniqueName);
                    WidgetDesignEntity entity = null;
                    // When no design has the provider's UniqueName, a new active row is created
                    // for the caller. Otherwise the existing row is loaded and overwritten, so
                    // repeated refreshes update rows instead of adding duplicates.
                    if (checkWidgetDesign.Result == null)
                    {
                        var identity = request.Identity;
                        entity = new WidgetDesignEntity()
                        {
                            __IsNewEntity = true,
                            UniqueName = widgetDesignProvider.UniqueName,
                            createdby = identity.UserId,
                            createddate = DateTime.UtcNow,
                            statusid = (int)RecordStatus.Active
                        };
                    }
                    else
                    {
                        entity = _repository.Get<WidgetDesignEntity>(selRequest, checkWidgetDesign.Result.WidgetDesignId);
                    }

                    widgetLayout = GetWidgetLayout(selRequest, widgetDesignProvider.WidgetLayoutUniqueName);
                    entity.WidgetDesignName = widgetDesignProvider.WidgetDesignName;
                    // A provider whose layout unique name matches no layout gets WidgetLayoutId 0.
                    entity.WidgetLayoutId = (widgetLayout.Result == null) ? 0 : widgetLayout.Result.WidgetLayoutId;
                    entity.UniqueName = widgetDesignProvider.UniqueName;
                    entity.HtmlUrl = widgetDesignProvider.HtmlUrl;
                    entity.JsPath = widgetDesignProvider.JsFilePath;
                    entity.Js = widgetDesignProvider.Js;
                    entity.ImageUrl = widgetDesignProvider.ImageUrl;
                    entity.DefaultSettings = widgetDesignProvider.DefaultSettings;

                    var saveResponse = _repository.Save<WidgetDesignEntity>(request, entity);

                }

                // Commits only when this call opened the transaction; inside an outer transaction,
                // committing is left to the caller.
                if (reqTxn.StartedLocal) ((Request)request).CommitTransaction();
            }

            return ActionResponse.CreateSuccessResponse("WidgetDesigns Refreshed successfully", null);
        }

        /// <summary>
        /// Finds a layout by its unique name; RefreshDesigns uses it to turn a provider's layout
        /// name into an id.
        /// </summary>
        public SelectResponse<WidgetLayout> GetWidgetLayout(SelectRequest request, string UniqueName)
        {
            request.Filter(Exp.Eq(WidgetLayout.Property.UniqueName.ToString(), UniqueName));
            return GetSingle<WidgetLayout>(request);
        }


        #region ActionMethods
        /// <summary>
        /// Exposes SaveLayout as an action API that applies every edit from one edit-screen save
        /// together.
        /// </summary>
        [ActionMethod(
               UniqueName = "ellano_navigation_widgets_savelayout",
               AppName = "platform",
               ApiName = "SaveLayout",
               Description = "Save Editscreen Changes",
               MethodName = "savelayout",
               ModuleName = "widgets",
               PackageName = "ellano")]
        public ActionResponse SaveLayout(ActionRequest request, SaveLayout reqObj)
        {
            // Edits run in a fixed order: reorder portlet widgets, add widgets, delete widgets,
            // then reorder portlets. An exception in any step rolls back, if this call opened the
            // transaction, and is rethrown.
            using (var reqTxn = request.BeginTransaction())
            {
                try
                {
                    if (reqObj.PortletWidgetIndex != null)
                    {
                        this.ReorderPortletWidgets(request, reqObj.PortletWidgetIndex);
                    }

                    // Null and empty lists are both skipped for additions and deletions, while the
                    // index lists are skipped only when null.
                    if (reqObj.AddWidgetsToPortlet != null && reqObj.AddWidgetsToPortlet.Count != 0)
                    {
                        this.AddWidgetsToPortlet(request, reqObj.AddWidgetsToPortlet);
                    }

                    if (reqObj.DeletePortletWidgets != null && reqObj.DeletePortletWidgets.Count != 0)
                    {
                        // Deletion needs only the PortletWidgetId of each item, so the ids are
                        // collected into a list for a single DeletePortletWidgets call.
                        var idList = new List<long>();

                        foreach (var item in reqObj.DeletePortletWidgets)
                        {
                            idList.Add(item.PortletWidgetId);
                        }

                        this.DeletePortletWidgets(request, idList);
                    }




                    if (reqObj.PortletIndex != null)
                    {
                        this.ReorderPortlets(request, reqObj.PortletIndex);
                    }


                    // Commits only when this call opened the transaction; inside an outer
                    // transaction the commit is left to its owner.
                    if (reqTxn.StartedLocal)
                        ((Request)request).CommitTransaction();
                }
                catch (Exception ex)
                {
                    if (reqTxn.StartedLocal)
                        ((Request)request).RollbackTransaction();
                    throw;
                }
            }

            return ActionResponse.CreateSuccessResponse("LayoutChanged Successfully");
        }

        

        
        #endregion
    }

    
}
