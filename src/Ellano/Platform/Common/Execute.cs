/*
 * Dispatches admin requests that import a file, refresh provider data or run a named maintenance
 * method across child tenants. Each public entry point matches a string to a private helper. Every
 * helper hands the same kind of work to the reminder manager's RunEllanoTask: a lambda that calls
 * the common manager's ExecuteForAllChildTenants with a manager method and the request's
 * arguments. Most managers are resolved from DependencyConfig once in the constructor, and a few
 * are resolved at call time. The public methods that return a response build it themselves and
 * never read a result from the work.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Themes.Managers;
using System;
using System.Collections.Generic;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Templates.Managers;
using Ellano.Platform.Automation.Managers;
using System.Dynamic;
using Ellano.Core.Helpers.FileHelper.Object;
using System.Text.Json;

namespace Ellano.Platform.Common
{
    public class Execute
    {
        #region Private Members

        /// <summary>
        /// Every import, refresh and method path goes through this manager's RunEllanoTask, which
        /// is given a task name, the work as a lambda and a true flag.
        /// </summary>
        private readonly IReminderManager _reminderManager;
        /// <summary>
        /// Fans each operation out through ExecuteForAllChildTenants, which is given a manager
        /// method, the request and, for imports and report updates, one extra argument.
        /// </summary>
        private readonly ICommonManager _commonManager;
        private readonly IAppManager _appManager;
        private readonly IFormManager _formManager;
        private readonly ILayoutManager _layoutManager;
        private readonly IPortletManager _portletManager;
        private readonly IReportManager _reportManager;
        private readonly IProviderManager _providerManager;
        private readonly IRuleManager _ruleManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Resolves nine managers up front. The doctype, data API, template and file managers are
        /// resolved only inside the helpers that use them, so constructing Execute does not depend
        /// on them.
        /// </summary>
        public Execute()
        {
            _reminderManager = DependencyConfig.Resolve<IReminderManager>();
            _commonManager = DependencyConfig.Resolve<ICommonManager>();
            _appManager = DependencyConfig.Resolve<IAppManager>();
            _formManager = DependencyConfig.Resolve<IFormManager>();
            _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            _portletManager = DependencyConfig.Resolve<IPortletManager>();
            _reportManager = DependencyConfig.Resolve<IReportManager>();
            _providerManager = DependencyConfig.Resolve<IProviderManager>();
            _ruleManager = DependencyConfig.Resolve<IRuleManager>();
        }

        #endregion

        #region Public Methods

        public ActionResponse Import(ActionRequest request, string ProviderType, FileInfo fileInfo)
        {
            // Lowercasing makes the match case-insensitive, so "Report" selects ExecuteReport. A
            // null ProviderType throws NullReferenceException here. The later ToLower calls act on
            // an already lowercased value and change nothing.
            ProviderType = ProviderType.ToLower();
            if (ProviderType == "app")
            {
                ExecuteApp(request, fileInfo);

            }
            else if (ProviderType == "report")
            {
                ExecuteReport(request, fileInfo);

            }
            else if (ProviderType == "form")
            {
                ExecuteForm(request, fileInfo);

            }
            else if (ProviderType.ToLower() == "doctype")
            {
                ExecuteDoctype(request, fileInfo);
            }
            else if (ProviderType == "widget")
            {
                ExecuteWidget(request, fileInfo);
            }
            else if (ProviderType == "dashboard")
            {
                ExecuteDashBoard(request, fileInfo);
            }
            else if (ProviderType.ToLower() == "dashboardgroup")
            {
                ExecuteDashBoardGroup(request, fileInfo);
            }
            else if (ProviderType == "integrations")
            {
                ExecuteIntegrations(request, fileInfo);
            }
            else if (ProviderType == "ruleproviders")
            {
                ExecuteRuleProviders(request, fileInfo);
            }
            else if (ProviderType == "rules")
            {
                ExecuteRules(request, fileInfo);
            }
            else if (ProviderType == "portlet")
            {
                ExecutePortlet(request, fileInfo);
            }
            // Every type reaches this line, including one that matches no branch. An unmatched
            // type starts no task but gets the same success message.
            return ActionResponse.CreateSuccessResponse("Background Process has been initiated !");

        }

        public ActionResponse ImportMultiple(ActionRequest request, string ProviderType, FileInfo zipFileInfo)
        {
            
            return ActionResponse.CreateSuccessResponse("Background Process has been initiated !");
        }

        #endregion

        #region Private Methods
        #region Import
        private void ExecuteApp(ActionRequest request, FileInfo fileInfo)
        {
            // The task name carries the file name: a file named "sales.zip" gives "App Importing
            // for child Tenants - sales.zip". The lambda captures request and fileInfo, so the
            // same pair is passed along to ExecuteForAllChildTenants.
            _reminderManager.RunEllanoTask(request, "App Importing for child Tenants - " + fileInfo.FileName
                , () => _commonManager.ExecuteForAllChildTenants(_appManager.ImportApp, request, fileInfo), true);
        }

        private void ExecuteReport(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "Report Importing for child Tenants - " + fileInfo.FileName
                , () => _commonManager.ExecuteForAllChildTenants(_reportManager.ImportAllReports, request, fileInfo), true);
        }

        private void ExecuteForm(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "Form Importing for child Tenants - " + fileInfo.FileName
                , () => _commonManager.ExecuteForAllChildTenants(_formManager.ImportForm, request, fileInfo), true);
        }

        private void ExecuteDoctype(ActionRequest request, FileInfo fileInfo)
        {
            // Resolved inside the call rather than held as a field, so each doctype import
            // resolves the manager again.
            var _docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            _reminderManager.RunEllanoTask(request, "DocType Importing for child Tenants - " + fileInfo.FileName
               , () => _commonManager.ExecuteForAllChildTenants(_docTypeManager.ImportDoctype, request, fileInfo), true);
        }

        private void ExecuteWidget(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "Widget Importing for child Tenants - " + fileInfo.FileName
                , () => _commonManager.ExecuteForAllChildTenants(_layoutManager.ImportWidget, request, fileInfo), true);
        }
        private void ExecuteDashBoardGroup(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "DashBoardGroup Importing for child Tenants - " + fileInfo.FileName
                , () => _commonManager.ExecuteForAllChildTenants(_portletManager.ImportDashboard, request, fileInfo), true);
        }
        /// <summary>
        /// Runs the same ImportPortlet method as ExecutePortlet; only the task name differs. The
        /// "dashboardgroup" type uses ImportDashboard instead.
        /// </summary>
        private void ExecuteDashBoard(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "DashBoard Importing for child Tenants - " + fileInfo.FileName
                , () => _commonManager.ExecuteForAllChildTenants(_portletManager.ImportPortlet, request, fileInfo), true);
        }

        private void ExecuteIntegrations(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "Integrations Importing for child Tenants - " + fileInfo.FileName
                , () => _commonManager.ExecuteForAllChildTenants(_providerManager.ImportProvider, request, fileInfo), true);
        }
        private void ExecuteRuleProviders(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "RuleProviders Importing for child Tenants - " + fileInfo.FileName
                , () => _commonManager.ExecuteForAllChildTenants(_ruleManager.ImportRuleProviders, request, fileInfo), true);
        }
        private void ExecuteRules(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "Rules Importing for child Tenants - " + fileInfo.FileName
               , () => _commonManager.ExecuteForAllChildTenants(_ruleManager.ImportRules, request, fileInfo), true);
        }

        private void ExecutePortlet(ActionRequest request, FileInfo fileInfo)
        {
            _reminderManager.RunEllanoTask(request, "Portlet Importing for child Tenants - " + fileInfo.FileName
               , () => _commonManager.ExecuteForAllChildTenants(_portletManager.ImportPortlet, request, fileInfo), true);
        }
        #endregion

        /// <summary>
        /// Matches methodname exactly, with no lowercasing, unlike Import and Refresh. Only
        /// "updatereportquerybyuniqueid" does anything; any other name returns without starting a
        /// task.
        /// </summary>
        public void ExecuteMethod(ActionRequest arequest, string methodname, ExpandoObject obj)
        {
            switch (methodname)
            {
                case "updatereportquerybyuniqueid":
                    _executeReportMethod(arequest, obj);
                    break;
            }
        }
        #region MethodExecute
        private void _executeReportMethod(ActionRequest arequest, ExpandoObject obj)
        {
            List<string> UniqueIds;
            // Reads the "reports" entry of the expando. A missing key leaves reportsStr null, so a
            // missing or null entry ends the call before any task starts.
            _ = ((IDictionary<string, object>)obj).TryGetValue("reports", out object reportsStr);
            if (reportsStr == null)
                return;


            // The value's ToString must yield a JSON array of strings, so ["r1","r2"] gives two
            // unique ids. Malformed text makes JsonSerializer throw here, in the caller, before
            // RunEllanoTask is reached.
            UniqueIds = JsonSerializer.Deserialize<List<string>>(reportsStr.ToString());
            // Unlike the import helpers, the extra argument passed through
            // ExecuteForAllChildTenants is this id list rather than a file.
            _reminderManager.RunEllanoTask(arequest, "Report Update"
                , () => _commonManager.ExecuteForAllChildTenants(_reportManager.UpdateReportQuery, arequest, UniqueIds), true);

        }

        #endregion
        #endregion

        public ActionResponse Refresh(ActionRequest request, string RefreshType)
        {
            // Lowercased so that "Reports" and "REPORTS" both match. A null RefreshType throws
            // NullReferenceException.
            var rType = RefreshType.ToLower();
            // Built before the switch from the caller's original casing, so "Forms" gives "Forms
            // Refresh initiated successfully !. You'll be notified !!". Only the default branch
            // replaces it.
            ActionResponse _aresponse = ActionResponse.CreateSuccessResponse(RefreshType + " Refresh initiated successfully !. You'll be notified !!");
            switch (rType)
            {
                case "reports":
                    _refreshReports(request);
                    break;
                case "forms":
                    _refreshForms(request);
                    break;
                case "controls":
                    _refreshControls(request);
                    break;
                case "actionproviders":
                    _refreshActionProviders(request);
                    break;
                case "dataapis":
                    _refreshDataApis(request);
                    break;
                case "apps":
                    _refreshApps(request);
                    break;
                case "templateproviders":
                    _refreshTemplateProviders(request);
                    break;
                case "recoverfiles":
                    _recoverFiles(request);
                    break;
                default:
                    // An unknown type starts no task and returns an error response with code
                    // "500".
                    _aresponse = ActionResponse.CreateErrorResponse("500", "No Refresh Method Found");
                    break;

            }

            return _aresponse;
        }

        #region Refresh Methods
        private void _refreshReports(ActionRequest arequest)
        {
            _refresh(arequest, "Reports Refresh", _reportManager.RefreshProvider);
        }
        private void _refreshApps(ActionRequest arequest)
        {
            _refresh(arequest, "Reports Apps", _appManager.RefreshApps);
        }
        private void _refreshForms(ActionRequest arequest)
        {
            _refresh(arequest, "Forms Refresh", _formManager.RefreshForms);
        }

        private void _refreshControls(ActionRequest arequest)
        {
            _refresh(arequest, "Controls Refresh", _formManager.RefreshControls);
        }
        private void _refreshActionProviders(ActionRequest arequest)
        {
            _refresh(arequest, "Action Provider Refresh", _formManager.RefreshActionProviders);
        }
        private void _refreshDataApis(ActionRequest arequest)
        {
            // The data API, template and file managers are resolved per call, not in the
            // constructor.
            var dapiManager = DependencyConfig.Resolve<IDataApiManager>();
            _refresh(arequest, "Data Api Refresh", dapiManager.RefreshDataApis);
        }
        private void _refreshTemplateProviders(ActionRequest arequest)
        {
            var dapiManager = DependencyConfig.Resolve<ITemplateManager>();
            _refresh(arequest, "Refresh Template Providers", dapiManager.RefreshProviders);
        }
        private void _recoverFiles(ActionRequest arequest)
        {
            var dapiManager = DependencyConfig.Resolve<IFileManager>();
            _refresh(arequest, "Recover DocumentFiles", dapiManager.RecoverFiles);
        }

        /// <summary>
        /// All refresh helpers share this path. The function takes only the request, and
        /// ExecuteForAllChildTenants receives no extra argument, only function and arequest.
        /// </summary>
        private void _refresh(ActionRequest arequest, string processName, Func<ActionRequest, ActionResponse> function)
        {
            _reminderManager.RunEllanoTask(arequest, processName
               , () => _commonManager.ExecuteForAllChildTenants(function, arequest), true);
        }

        #endregion
    }
}
