/*
 * Starts tenant-wide background jobs on behalf of a parent request. The two public entry points,
 * ImportAsync and RefreshAsync, map a type string to one private job method, matching without
 * regard to case. Each job builds a per-tenant function and hands it to the reminder manager
 * through RunEllanoTaskAsync as a named task. That task calls the common manager's
 * ExecuteForAllChildTenantsAsync, which runs the function with a request for each child tenant.
 * Import jobs capture the uploaded file in their lambda, while refresh jobs go through the shared
 * _refreshAsync helper. Managers resolved in the constructor are shared by every job of one
 * instance, and a few others are resolved on demand inside a job.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

using Ellano.Dependency;

using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Integrations.Managers;

using Ellano.Platform.Templates.Managers;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Portability.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Core.Helpers.Files.Infos;

namespace Ellano.Platform.WebApis.Apis
{
    /// <summary>
    /// Entry point for cross-tenant background work. Each public method picks a job by a type
    /// string, hands it to the reminder manager as a named task, and the task fans the work out
    /// over every child tenant through ExecuteForAllChildTenantsAsync.
    /// </summary>
    public class Execute
    {
        /// <summary>
        /// Used by every job: each fan-out is wrapped by RunEllanoTaskAsync as a named task, so
        /// this field must be set before any job method runs.
        /// </summary>
        IReminderManager _reminderManager;
        /// <summary>
        /// Supplies ExecuteForAllChildTenantsAsync, the fan-out that every job's per-tenant
        /// function is passed into together with the parent request.
        /// </summary>
        ICommonManager _commonManager;
        /// <summary>
        /// Used by two imports, app and app permissions, each through a different importer method.
        /// </summary>
        IAppManager _appManager;
        /// <summary>
        /// Used by the form import and by the controls and action provider refreshes.
        /// </summary>
        IFormManager _formManager;
        /// <summary>
        /// Used only by the widget import.
        /// </summary>
        ILayoutManager _layoutManager;
        /// <summary>
        /// Serves three imports: dashboard group goes through ImportDashboardAsync, while both
        /// dashboard and portlet go through ImportPortletAsync.
        /// </summary>
        IPortletManager _portletManager;
        /// <summary>
        /// Used by the report import and by the reports refresh.
        /// </summary>
        IReportManager _reportManager;
        /// <summary>
        /// Used only by the integrations import.
        /// </summary>
        IProviderManager _providerManager;
        /// <summary>
        /// Used only by the portability import.
        /// </summary>
        IPortabilityManager _portabilityManager;
        /// <summary>
        /// Shared by three imports: rule providers, rules and event templates.
        /// </summary>
        IRuleManager _ruleManager;

        /// <summary>
        /// Managers are resolved from the global container when the object is built; managers used
        /// by only one job are resolved inside that job instead.
        /// </summary>
        public Execute()
        {
            // Each field is assigned only in this constructor and never reassigned, so every job
            // started from one instance works with these same manager objects.
            _reminderManager = DependencyConfig.Resolve<IReminderManager>();
            _commonManager = DependencyConfig.Resolve<ICommonManager>();
            _appManager = DependencyConfig.Resolve<IAppManager>();
            _formManager = DependencyConfig.Resolve<IFormManager>();

            // The layout and portlet managers are both resolved here even though only the layout,
            // dashboard, dashboard group and portlet imports use them.
            _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            _portletManager = DependencyConfig.Resolve<IPortletManager>();

            // Resolved up front because it serves both the import and the refresh paths.
            _reportManager = DependencyConfig.Resolve<IReportManager>();

            // Held as a field although only one import path reads it.
            _providerManager = DependencyConfig.Resolve<IProviderManager>();

            // Held as a field although only one import path reads it.
            _portabilityManager = DependencyConfig.Resolve<IPortabilityManager>();

            // One rule manager instance serves all three rule-related imports started from this
            // object.
            _ruleManager = DependencyConfig.Resolve<IRuleManager>();
        }

        #region IMPORT

        /// <summary>
        /// Starts the import of one uploaded file into all child tenants. ProviderType picks the
        /// importer and is matched without regard to case. A null ProviderType throws on ToLower.
        /// Each per-tenant importer takes the request and the file (concurrency and clustercode are
        /// not passed on: the importers have no such parameters).
        /// </summary>
        public async Task<ActionResponse> ImportAsync(ActionRequest request,
                                            string ProviderType,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode = null)
        {
            // ProviderType is lowered once here, so every comparison below sees the lowered value;
            // the extra ToLower calls on some branches change nothing.
            ProviderType = ProviderType.ToLower();
            // Worked example: "App" is lowered to "app" and reaches this branch, but " app" with a
            // leading space is not trimmed, so it matches nothing and falls through to the success
            // reply.
            if (ProviderType == "app")
            {
                // The reply below is built only after this awaited call returns, so an exception
                // from the reminder manager propagates to the caller instead of a reply.
                await ExecuteAppAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "report")
            {
                // Reports are imported through the report manager's ImportAllReportsAsync in
                // ExecuteReportAsync.
                await ExecuteReportAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "form")
            {
                // Forms go to the form manager's ImportFormAsync for each child tenant.
                await ExecuteFormAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType.ToLower() == "doctype")
            {
                // The type must be the single word "doctype"; spellings such as "doc type" compare
                // unequal and start nothing.
                await ExecuteDoctypeAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "widget")
            {
                // Widgets go to the layout manager rather than the portlet manager.
                await ExecuteWidgetAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "dashboard")
            {
                // The "dashboard" and "portlet" types both end in the portlet manager's
                // ImportPortletAsync; only the task name differs between them.
                await ExecuteDashBoardAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType.ToLower() == "dashboardgroup")
            {
                // Dashboard groups use ImportDashboardAsync on the portlet manager, which is a
                // different method from the one the "dashboard" branch reaches.
                await ExecuteDashBoardGroupAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "integrations")
            {
                // The plural "integrations" is required; "integration" matches no branch.
                await ExecuteIntegrationsAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "ruleproviders")
            {
                // "ruleproviders" and "rules" are compared for exact equality, so their order in
                // this chain does not change which branch runs.
                await ExecuteRuleProvidersAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "rules")
            {
                // Rules use ImportRulesAsync on the shared rule manager.
                await ExecuteRulesAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "portlet")
            {
                // Same importer as the "dashboard" branch, under a "Portlet" task name.
                await ExecutePortletAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "portability")
            {
                // Portability goes to the portability manager's ImportProviderAsync.
                await ExecutePortabilityAsync(request, fileInfo, concurrency, clustercode);
            }
            else if (ProviderType == "eventtemplates")
            {
                // Event templates are routed to the rule manager in ExecuteEventTemplatesAsync.
                await ExecuteEventTemplatesAsync(request, fileInfo, concurrency, clustercode);
            }
            else if(ProviderType == "apppermissions")
            {
                // Last branch; any other lowered value leaves the chain without starting a job.
                await ExecuteAppPermissionsAsync(request, fileInfo, concurrency,clustercode);
            }

            // This success reply is returned whatever ProviderType held, including a value that
            // matched no branch and started nothing.
            return ActionResponse.CreateSuccessResponse("Background Process has been initiated !");
        }

        /// <summary>
        /// Builds the task name from the file name: a file named "crm.zip" gives "App Importing for
        /// child Tenants - crm.zip". fileInfo must be non-null because FileName is read before any
        /// task starts.
        /// </summary>
        private async Task ExecuteAppAsync(ActionRequest request,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode)
        {
            // The task name carries the file name so the running job can be told apart from
            // imports of other files.
            await _reminderManager.RunEllanoTaskAsync(request, $"App Importing for child Tenants - {fileInfo.FileName}", () =>
                                                            _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                             {
                                                                 // Runs once per child tenant with that tenant's
                                                                 // request; the captured fileInfo reference is the
                                                                 // same object for every tenant's import.
                                                                 return await _appManager.ImportAppAsync(arequest, fileInfo);
                                                             }, request), true, 0);
        }

        /// <summary>
        /// Same shape as ExecuteAppAsync but with its own task name, so app and permission imports
        /// of one file get different labels.
        /// </summary>
        private async Task ExecuteAppPermissionsAsync(ActionRequest request,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode)
        {
            // Permissions use the app manager's permission importer.
            await _reminderManager.RunEllanoTaskAsync(request,
                                                       $"App Permissions Importing for child Tenants - {fileInfo.FileName}",
                                                       () => _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
            {
                // Each tenant receives the same captured file, as in the app import.
                return await _appManager.ImportAppPermissionsAsync(arequest, fileInfo);
            }, request), true, 0);
        }

        /// <summary>
        /// Task name example: "sales.xml" gives "Report Importing for child Tenants - sales.xml".
        /// </summary>
        private async Task ExecuteReportAsync(ActionRequest request,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode)
        {
            await _reminderManager.RunEllanoTaskAsync(request, $"Report Importing for child Tenants - {fileInfo.FileName}", () =>
                                                             _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                             {
                                                                 // The response from each tenant's report import is
                                                                 // returned to the fan-out as is.
                                                                 return await _reportManager.ImportAllReportsAsync(arequest, fileInfo);
                                                             }, request), true, 0);
        }

        /// <summary>
        /// Follows the same pattern: name the task from the file, then fan out the importer.
        /// </summary>
        private async Task ExecuteFormAsync(ActionRequest request,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode)
        {
            await _reminderManager.RunEllanoTaskAsync(request, $"Form Importing for child Tenants - {fileInfo.FileName}", () =>
                                                             _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                             {
                                                                 // The form manager field is captured by the lambda,
                                                                 // so every tenant uses this instance's form manager.
                                                                 return await _formManager.ImportFormAsync(arequest, fileInfo);
                                                             }, request), true, 0);
        }

        /// <summary>
        /// The only import job that resolves its manager locally instead of reading a field.
        /// </summary>
        private async Task ExecuteDoctypeAsync(ActionRequest request,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode)
        {
            // IDocTypeManager is not a field; it is resolved once per call here and captured by
            // the per-tenant lambda.
            var _docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            // The local manager variable is captured by the lambda, so all tenants of this run
            // share that single resolved instance.
            await _reminderManager.RunEllanoTaskAsync(request, $"DocType Importing for child Tenants - {fileInfo.FileName}", () =>
                                                             _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                             {
                                                                 // Each tenant's request is paired with the same
                                                                 // uploaded file.
                                                                 return await _docTypeManager.ImportDoctypeAsync(arequest, fileInfo);
                                                             }, request), true, 0);
        }

        /// <summary>
        /// Widgets are imported through the layout manager for each child tenant.
        /// </summary>
        private async Task ExecuteWidgetAsync(ActionRequest request,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode)
        {
            await _reminderManager.RunEllanoTaskAsync(request, $"Widget Importing for child Tenants - {fileInfo.FileName}", () =>
                                                             _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                             {
                                                                 // Calls ImportWidgetAsync with each tenant's request
                                                                 // and the shared file.
                                                                 return await _layoutManager.ImportWidgetAsync(arequest, fileInfo);
                                                             }, request), true, 0);
        }

        /// <summary>
        /// Labelled "DashBoardGroup" in the task name, which sets it apart from the plain dashboard
        /// job.
        /// </summary>
        private async Task ExecuteDashBoardGroupAsync(ActionRequest request,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode)
        {
            await _reminderManager.RunEllanoTaskAsync(request, $"DashBoardGroup Importing for child Tenants - {fileInfo.FileName}", () =>
                                                             _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                             {
                                                                 // Dashboard groups call ImportDashboardAsync, the
                                                                 // only job that does.
                                                                 return await _portletManager.ImportDashboardAsync(arequest, fileInfo);
                                                             }, request), true, 0);
        }

        /// <summary>
        /// Labelled "DashBoard" in the task name but calls the same importer as
        /// ExecutePortletAsync.
        /// </summary>
        private async Task ExecuteDashBoardAsync(ActionRequest request,
                                            File fileInfo,
                                            int concurrency,
                                            string clustercode)
        {
            await _reminderManager.RunEllanoTaskAsync(request, $"DashBoard Importing for child Tenants - {fileInfo.FileName}", () =>
                                                             _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                             {
                                                                 // Calls ImportPortletAsync, the same method as the
                                                                 // portlet job.
                                                                 return await _portletManager.ImportPortletAsync(arequest, fileInfo);
                                                             }, request), true, 0);
        }

        /// <summary>
        /// Integrations go through the provider manager, a separate manager from the portability
        /// manager's ImportProviderAsync.
        /// </summary>
        private async Task ExecuteIntegrationsAsync(ActionRequest request,
                                                    File fileInfo,
                                                    int concurrency,
                                                    string clustercode)
        {
            // Every job fans out through the common manager's ExecuteForAllChildTenantsAsync.
            await _reminderManager.RunEllanoTaskAsync(request,
                                                       $"Integrations Importing for child Tenants - {fileInfo.FileName}",
                                                       () =>
                                                       _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
            {
                // Each tenant's response from ImportProviderAsync is returned to the fan-out.
                return await _providerManager.ImportProviderAsync(arequest, fileInfo);
            }, request), true, 0);
        }

        /// <summary>
        /// Rule providers and rules are separate jobs on the same rule manager. Only the type
        /// string passed to ImportAsync decides which of the two runs.
        /// </summary>
        private async Task ExecuteRuleProvidersAsync(ActionRequest request,
                                                    File fileInfo,
                                                    int concurrency,
                                                    string clustercode)
        {
            // Task name example: "rp.json" gives "RuleProviders Importing for child Tenants -
            // rp.json".
            await _reminderManager.RunEllanoTaskAsync(request,
                                                      $"RuleProviders Importing for child Tenants - {fileInfo.FileName}",
                                                      () =>
                                                      _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
            {
                // Calls ImportRuleProvidersAsync on the shared rule manager.
                return await _ruleManager.ImportRuleProvidersAsync(arequest, fileInfo);
            }, request), true, 0);
        }

        /// <summary>
        /// Differs from ExecuteRuleProvidersAsync only in its task name and importer method.
        /// </summary>
        private async Task ExecuteRulesAsync(ActionRequest request,
                                                File fileInfo,
                                                int concurrency,
                                                string clustercode)
        {
            await _reminderManager.RunEllanoTaskAsync(request,
                                                      $"Rules Importing for child Tenants - {fileInfo.FileName}",
                                                      () =>
                                                      _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                      {
                                                          // Calls ImportRulesAsync with each tenant's request
                                                          // and the shared file.
                                                          return await _ruleManager.ImportRulesAsync(arequest, fileInfo);
                                                      }, request), true, 0);
        }

        /// <summary>
        /// Same importer as ExecuteDashBoardAsync, under a "Portlet" task name.
        /// </summary>
        private async Task ExecutePortletAsync(ActionRequest request,
                                                File fileInfo,
                                                int concurrency,
                                                string clustercode)
        {
            await _reminderManager.RunEllanoTaskAsync(request,
                                                    $"Portlet Importing for child Tenants - {fileInfo.FileName}",
                                                    () =>
                                                    _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                    {
                                                        // Calls ImportPortletAsync for each child tenant.
                                                        return await _portletManager.ImportPortletAsync(arequest, fileInfo);
                                                    }, request), true, 0);
        }

        /// <summary>
        /// Uses the portability manager field, which this job alone reads.
        /// </summary>
        private async Task ExecutePortabilityAsync(ActionRequest request,
                                                File fileInfo,
                                                int concurrency,
                                                string clustercode)
        {
            await _reminderManager.RunEllanoTaskAsync(request,
                                                      $"Portability Importing for child Tenants - {fileInfo.FileName}",
                                                      () =>
                                                      _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                      {
                                                          // The portability providers are imported from the file.
                                                          return await _portabilityManager.ImportProviderAsync(arequest, fileInfo);
                                                      }, request), true, 0);
        }

        /// <summary>
        /// Routes event templates to the rule manager, which makes it the third job on that
        /// manager.
        /// </summary>
        private async Task ExecuteEventTemplatesAsync(ActionRequest request,
                                                       File fileInfo,
                                                       int concurrency,
                                                       string clustercode)
        {
            // This task is named with the "Portability Importing" text, the same as the
            // portability job, so the two share a label.
            await _reminderManager.RunEllanoTaskAsync(request,
                                                      $"Portability Importing for child Tenants - {fileInfo.FileName}",
                                                      () =>
                                                      _commonManager.ExecuteForAllChildTenantsAsync(async (arequest) =>
                                                      {
                                                          // Event templates are imported by the rule manager.
                                                          return await _ruleManager.ImportEventTemplatesAsync(arequest, fileInfo);
                                                      }, request), true, 0);
        }

        #endregion

        #region REFRESH

        /// <summary>
        /// Starts a refresh or file recovery across all child tenants. RefreshType is matched
        /// without regard to case.
        /// </summary>
        public async Task<ActionResponse> RefreshAsync(ActionRequest request,
                                                       string RefreshType)
        {
            // Matching ignores case: "Reports" and "REPORTS" both reach the reports case.
            var _refreshtype = RefreshType.ToLower();
            // The reply is built before the job runs and echoes RefreshType as the caller sent it,
            // not the lowered form. Only the default branch replaces it with an error.
            var result = ActionResponse.CreateSuccessResponse($"{RefreshType} Refresh initiated successfully !. You'll be notified !!");

            // Worked example: RefreshType "RecoverFiles" lowers to "recoverfiles", runs
            // _recoverFiles, and returns the reply "RecoverFiles Refresh initiated successfully !.
            // You'll be notified !!".
            switch (_refreshtype)
            {
                // Returns the report manager's response unchanged for each tenant.
                case "reports":
                    await _refreshReportsAsync(request);
                    break;
                // Controls are refreshed through the form manager.
                case "controls":
                    await _refreshControlsAsync(request);
                    break;
                // Action providers are also refreshed through the form manager, with the result
                // wrapped in a message.
                case "actionproviders":
                    await _refreshActionProvidersAsync(request);
                    break;
                // Data APIs use a manager resolved per tenant inside the job's lambda.
                case "dataapis":
                    await _refreshDataApisAsync(request);
                    break;
                // Template providers use a manager resolved per tenant inside the job's lambda.
                case "templateproviders":
                    await _refreshTemplateProvidersAsync(request);
                    break;
                // File recovery shares the refresh path even though its task is named "Files
                // Recover".
                case "recoverfiles":
                    await _recoverFiles(request);
                    break;
                default:
                    // An unmatched refresh type starts no task and returns an error response
                    // carrying code "500".
                    result = ActionResponse.CreateErrorResponse("500", $"No Refresh Method Found");
                    // This error replaces the success reply built earlier, so it is what the
                    // caller receives.
                    break;
            }
            // Reached only after the chosen job's await returns; an exception from that job
            // propagates instead.
            return result;
        }

        /// <summary>
        /// Unlike the action provider, data API, template and file jobs, this one passes the
        /// manager's own response through rather than wrapping a result in a message.
        /// </summary>
        private async Task _refreshReportsAsync(ActionRequest arequest)
        {
            await _refreshAsync(arequest,
                                "Reports Refresh has been initiated !",
                                async (_request) =>
            {
                // The per-tenant request from the fan-out is passed straight to
                // RefreshProviderAsync.
                return await _reportManager.RefreshProviderAsync(_request);
            });

        }

        /// <summary>
        /// Like the reports refresh, this returns the manager's response unchanged.
        /// </summary>
        private async Task _refreshControlsAsync(ActionRequest arequest)
        {
            await _refreshAsync(arequest,
                                "Controls Refresh has been initiated !",
                                async (_request) =>
            {
                // Uses the form manager field, so every tenant shares that instance.
                return await _formManager.RefreshControlsAsync(_request);
            });

        }

        /// <summary>
        /// Builds its per-tenant response from the awaited result rather than passing one through.
        /// </summary>
        private async Task _refreshActionProvidersAsync(ActionRequest arequest)
        {
            await _refreshAsync(arequest,
                                "Action Providers Refresh has been initiated !",
                                async (_request) =>
            {
                // The refresh result is wrapped in a success response whose message names it.
                return ActionResponse.CreateSuccessResponse("Affected Records : " + await _formManager.RefreshActionProvidersAsync(_request));
            });

        }

        /// <summary>
        /// Per-tenant work resolves its own manager and wraps the result in a success message.
        /// </summary>
        private async Task _refreshDataApisAsync(ActionRequest arequest)
        {
            await _refreshAsync(arequest,
                                "DataApi Refresh has been initiated !",
                                async (_request) =>
            {
                // Resolved inside the lambda, so a new resolve happens for each tenant.
                var _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
                // The awaited result is turned into text by concatenation: a result of 12 gives
                // "Affected Records : 12".
                return ActionResponse.CreateSuccessResponse("Affected Records : " + await _dataApiManager.RefreshDataApisAsync(_request));
            });


        }

        /// <summary>
        /// Same wrapping as the data API refresh, with the template manager.
        /// </summary>
        private async Task _refreshTemplateProvidersAsync(ActionRequest arequest)
        {
            await _refreshAsync(arequest,
                                "Template Providers Refresh has been initiated !",
                                async (_request) =>
                                {
                                    // Resolved once per tenant for the same reason as the data API
                                    // manager above.
                                    var _templateManager = DependencyConfig.Resolve<ITemplateManager>();
                                    // The awaited result is appended to "Affected Records : " to
                                    // form the message of each tenant's success response.
                                    return ActionResponse.CreateSuccessResponse("Affected Records : " + await _templateManager.RefreshProvidersAsync(_request));
                                });
        }

        /// <summary>
        /// Runs file recovery per tenant under the task name "Files Recover has been initiated !".
        /// </summary>
        private async Task _recoverFiles(ActionRequest arequest)
        {
            await _refreshAsync(arequest,
                               "Files Recover has been initiated !",
                                async (_request) =>
                                {
                                    // Resolved once per tenant.
                                    var _fileManager = DependencyConfig.Resolve<IFileManager>();
                                    // String concatenation binds tighter than ??, so the left side
                                    // is the whole concatenated string.
                                    return ActionResponse.CreateSuccessResponse("Affected Records : " + await _fileManager.RecoverFilesAsync(_request) ?? "No Files Found");
                                });
        }

        /// <summary>
        /// Shared path for every refresh job: the function runs once per child tenant, and
        /// processName becomes the name of the background task.
        /// </summary>
        private async Task _refreshAsync(ActionRequest arequest,
                                        string processName,
                                        Func<ActionRequest, Task<ActionResponse>> function)
        {
            // Every refresh job converges here: the supplied function and the parent request go to
            // ExecuteForAllChildTenantsAsync inside a task named processName, with the same last
            // two arguments the import jobs pass.
            await _reminderManager.RunEllanoTaskAsync(arequest,
                                                      processName,
                                                      () =>
                                                      _commonManager.ExecuteForAllChildTenantsAsync(function, arequest), true, 0);

        }

        #endregion
    }
}
