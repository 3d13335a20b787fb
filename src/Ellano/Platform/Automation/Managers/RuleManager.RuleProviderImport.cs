/*
 * Imports one rule provider from an import item by turning its names and unique ids into stored
 * ids, then saving it. It resolves the app, doc type and report managers, then fills a new save
 * request step by step. It looks up the installed app, imports the item's report and finds its
 * column, finds an existing rule provider by name, and resolves the doc type and its property. A
 * missing app or doc type, a failed report import, or a failed save writes a warning under the
 * given process id and returns an error at once, skipping all later steps. A missing report column
 * or doc property is left unset without any warning.
 */
using Ellano.Core;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;
using System.Dynamic;
using Ellano.Platform.Managers;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Analytics.Infos;
using RuleProvider = Ellano.Platform.Automation.Infos.RuleProvider;



namespace Ellano.Platform.Automation.Managers

{


    internal partial class RuleManager : BaseManager_Ext, IRuleManager

    {

        #region Rule Provider

        /// <summary>
        /// logProcessId is copied into every warning written here, so all entries from one import
        /// run share it. The item's names are looked up; nothing on it is saved directly.
        /// </summary>
        public async Task<ActionResponse<RuleProvider>> SaveRuleProviderAsync(ActionRequest request, Providers.RuleProvider item, string logProcessId)

        {

            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
            IDocTypeManager docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            IReportManager reportManager = DependencyConfig.Resolve<IReportManager>();


            // All lookups use this select request built from the action request, while the report
            // import, the logging and the final save take the original request.
            SelectRequest sRequest = SelectRequest.FromRequest(request);

            var ruleProviderToSave = new Requests.RuleProvider();



            // With no app unique id, no lookup happens and InstalledAppId keeps its default.
            if (!string.IsNullOrEmpty(item.AppUniqueId))

            {

                var appidResult = await appManager.GetInstalledAppAsync(sRequest, item.AppUniqueId);

                if (appidResult.Result != null)
                    ruleProviderToSave.InstalledAppId = appidResult.Result.InstalledAppId;

                else

                {

                    dynamic logMessage = new ExpandoObject();



                    logMessage.ProcessId = logProcessId;

                    logMessage.Message = item.AppUniqueId + " App Does not Exist";

                    logMessage.StackTrace = "";

                    logMessage.LogType = Convert.ToInt32(ImportLogType.Warning);

                    await saveImportErrorLogAsync(request, logMessage);

                    // Returning here comes before the report import, so nothing from this item has
                    // been imported or saved yet.
                    return ActionResponse<RuleProvider>.CreateErrorResponse("1", item.AppUniqueId + "Does Not Exist");

                }

            }

            if (item.Report != null)

            {

                // The report is imported rather than only looked up. A later doc type or save
                // failure still returns after this import has run.
                var reportResult = await reportManager.ImportReportAsync(request, item.Report, false);
                if (reportResult.Status == ResponseStatus.Error)
                {

                    dynamic logMessage = new ExpandoObject();



                    logMessage.ProcessId = logProcessId;

                    logMessage.Message = item.Report.ReportName + " Report  Import failed";

                    logMessage.StackTrace = "";

                    logMessage.LogType = Convert.ToInt32(ImportLogType.Warning);

                    await saveImportErrorLogAsync(request, logMessage);

                    return ActionResponse<RuleProvider>.CreateErrorResponse("501", "Failed to Import Report");

                }

                else

                {

                    // The imported report's id is used both for the saved provider and for the
                    // column lookup below.
                    ruleProviderToSave.ReportId = reportResult.Result.ReportId;

                    if (!string.IsNullOrEmpty(item.ReportColumnName))

                    {

                        // The column is searched by name only within the report just imported.
                        // When none matches, ReportColumnId stays unset and the import goes on.
                        var reportColumnResult = await reportManager.GetReportColumnAsync(sRequest, reportResult.Result.ReportId, item.ReportColumnName);

                        if (reportColumnResult.Result != null)

                            ruleProviderToSave.ReportColumnId = reportColumnResult.Result.ReportColumnId;

                    }

                }

            }





            if (!string.IsNullOrEmpty(item.RuleProviderName))

            {

                ruleProviderToSave.RuleProviderName = item.RuleProviderName;



                // If a provider with this name already exists, its id goes into the request;
                // otherwise RuleProviderId keeps its default.
                var getRuleProviderResult = await GetRuleProviderAsync(sRequest, item.RuleProviderName);
                if (getRuleProviderResult.Result != null)

                    ruleProviderToSave.RuleProviderId = getRuleProviderResult.Result.RuleProviderId;

            }





            if (!string.IsNullOrEmpty(item.DoctypeUniqueId))

            {

                var docTypeResult = await docTypeManager.GetDocTypeAsync(sRequest, item.DoctypeUniqueId);

                if (docTypeResult.Result != null)

                {

                    ruleProviderToSave.DoctypeId = docTypeResult.Result.DocTypeId;

                    // The property is searched only inside the doc type just found, so it is never
                    // resolved without one.
                    if (!string.IsNullOrEmpty(item.DocPropertyName))

                    {

                        var docPropertyResult = await docTypeManager.GetDocPropertyAsync(sRequest, docTypeResult.Result.DocTypeId, item.DocPropertyName);

                        if (docPropertyResult.Result != null)

                            ruleProviderToSave.DocPropertyId = docPropertyResult.Result.DocPropertyId;

                    }

                }

                else

                {
                    dynamic logMessage = new ExpandoObject();



                    logMessage.ProcessId = logProcessId;

                    logMessage.Message = item.DoctypeUniqueId + " DocType Does not Exist";

                    logMessage.StackTrace = "";

                    logMessage.LogType = Convert.ToInt32(ImportLogType.Warning);

                    await saveImportErrorLogAsync(request, logMessage);

                    return ActionResponse<RuleProvider>.CreateErrorResponse("1", item.DoctypeUniqueId + "Does Not Exist");
                }

            }



            // This calls the overload that takes the filled Requests.RuleProvider, not this method
            // again, since the argument type differs.
            var saveRuleProviderResult = await SaveRuleProviderAsync(request, ruleProviderToSave);
            if (saveRuleProviderResult.Status == ResponseStatus.Error)
            {
                dynamic logMessage = new ExpandoObject();

                logMessage.ProcessId = logProcessId;

                logMessage.Message = item.RuleProviderName + " RuleProvider Failed to import";

                logMessage.StackTrace = "";

                logMessage.LogType = Convert.ToInt32(ImportLogType.Warning);

                await saveImportErrorLogAsync(request, logMessage);

                // The save's own message is passed back to the caller, while the log holds the
                // provider name.
                return ActionResponse<RuleProvider>.CreateErrorResponse("1", saveRuleProviderResult.Message);

            }


            // The saved provider returned by the inner save is passed through as the result.
            return ActionResponse<RuleProvider>.CreateSuccessResponse("RuleProvider Saved Successfully", saveRuleProviderResult.Result);


        }


        #endregion

    }

}
