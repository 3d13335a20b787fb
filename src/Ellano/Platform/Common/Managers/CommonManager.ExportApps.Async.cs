/*
 * Imports a set of apps from XML files in the order listed in an XML manifest, then runs follow-up
 * steps, and also provides three notification imports that each load one fixed-name XML file. The
 * app import resolves a base folder from the caller's path or the working directory and reads the
 * manifest's entries sorted by Index. It passes each app's file to the app manager, then runs the
 * form role procedure, refreshes template providers and imports dashboards through
 * ExecuteImportDashBoardAsync. Every step appends progress to a log file, and the first failure
 * ends the run with an error response. The notification methods differ only in file name and in
 * which manager (report or rule) consumes the file.
 */
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Ellano.Dependency;
using Ellano.Platform.Templates.Managers;
using Ellano.Platform.Managers;
using Ellano.Configurations;
using Ellano.Platform.Analytics.Infos;

namespace Ellano.Platform.Common.Managers
{
    partial class CommonManager
    {
        
        /// <summary>
        /// Returns success only when every app, the form role procedure, the template refresh and
        /// the dashboard import all succeed; any error status or exception returns an error
        /// response right away, so later steps do not run.
        /// </summary>
        public async Task<ActionResponse> ExecuteAppImportAsync(ActionRequest request, string XmlFilePath)
        {
            // Holds the name of the app currently being processed so the catch block can report
            // it; it stays empty if the failure happens before the loop reaches the first app.
            var appName = string.Empty;
            // Built outside the try so the catch block can still write to the log. Plain
            // concatenation adds no separator, so the configured value must begin with one.
            string logFileName = Directory.GetCurrentDirectory() + ConfigurationRegistry.Configuration["ExportFilePath:ImportLogFilePath"];
            var logText = string.Empty;
            try
            {
                var appManager = DependencyConfig.Resolve<IAppManager>();
                var path = string.Empty;
                var exportFilePath = string.Empty;
                var xmlPath = ConfigurationRegistry.Configuration["ExportFilePath:XmlFilePath"];
                // With a caller path such as C:\exp, the manifest is C:\exp plus the configured
                // XmlFilePath and the app files sit directly in C:\exp. Without one, both are
                // placed under the working directory, and the app folder gets its own configured
                // AppFilePath.
                if (!string.IsNullOrEmpty(XmlFilePath))
                {
                    path = XmlFilePath + xmlPath;
                    exportFilePath = XmlFilePath;
                }
                else
                {
                    path = Directory.GetCurrentDirectory() + xmlPath;
                    exportFilePath = Directory.GetCurrentDirectory() + ConfigurationRegistry.Configuration["ExportFilePath:AppFilePath"];
                }
                List<ImportAppOrder> objList = new List<ImportAppOrder>();
                XmlSerializer serializer = new XmlSerializer(objList.GetType());

                // The StreamReader throws if the manifest is missing; the catch then appends to
                // the previous run's log, because the truncation below is never reached.
                using (StreamReader sr = new StreamReader(path))
                {
                    // An empty manifest leaves the list empty, so no apps are imported but the
                    // follow-up steps still run. OrderBy keeps file order among entries with equal
                    // Index.
                    if (sr.BaseStream.Length > 0)
                        objList =  ((List<ImportAppOrder>)serializer.Deserialize(sr)).OrderBy(o => o.Index).ToList();
                    
                    // Truncates the log so it holds only this run's entries.
                    File.WriteAllText(logFileName, string.Empty);
                    logText = "Apps import started at - " + DateTime.Now.ToLongDateString() + " (" + DateTime.Now.ToShortTimeString() + ")\n";
                    logText += "======================================================= \n";
                    File.AppendAllText(logFileName, logText);
                }

                for (int i = 0; i < objList.Count; i++)
                {

                    var appObj = objList[i];
                    appName = appObj.AppName;
                    // The file helper is resolved again on each pass.
                    var _fileHelper = DependencyConfig.Resolve<Core.Helpers.IFileHelper>();
                    Core.Helpers.Files.Infos.File fileInfo = new Core.Helpers.Files.Infos.File();
                    // The app file is named after AppName; for AppName Sales and folder C:\exp,
                    // both FilePath and FullName become C:\exp\Sales.xml.
                    fileInfo.FilePath = exportFilePath + "\\" + appObj.AppName + ".xml";
                    fileInfo.FullName = exportFilePath + "\\" + appObj.AppName + ".xml";
                    // A missing file stops the whole run, so later apps and all follow-up steps
                    // are skipped.
                    var isFileExists = await _fileHelper.IsFileExistsAsync(fileInfo.FilePath);
                    if (!isFileExists)
                    {
                        logText = "Error :- " + appObj.AppName + " - App xml file doesn't exists in specified path";
                        File.AppendAllText(logFileName, logText);
                        return ActionResponse.CreateErrorResponse("Error in App" + appObj.AppName, "App xml file doesn't exists in specified path");
                    }
                    // Elapsed time comes from wall-clock ticks; for example, 12,500,000 ticks
                    // formats as 00:00:01.2500000.
                    var startticks = DateTime.Now.Ticks;
                    ActionResponse<List<string>> importresult = await appManager.ImportAppAsync(request, fileInfo);
                    var endticks = DateTime.Now.Ticks;
                    var diffticks = endticks - startticks;
                    TimeSpan span = TimeSpan.FromTicks(diffticks);
                    // The success line is prepared before the status check and is replaced if the
                    // import reports an error.
                    logText = appObj.AppName + " - imported successfully in : - " + span.ToString() + "\n";
                    // The manager's error status ends the run with its message; only exceptions
                    // reach the catch block.
                    if (importresult.Status.Equals(ResponseStatus.Error))
                    {
                        logText = "Error while importing \"" + appObj.AppName + "\"  - app :- " + importresult.Message;
                        File.AppendAllText(logFileName, logText);
                        return ActionResponse.CreateErrorResponse("Error in App" + appObj.AppName, "Error while importing App \"" + appObj.AppName + "\" - " + importresult.Message);
                    }
                    File.AppendAllText(logFileName, logText);
                    
                }
                logText = "Apps import completed at - " + DateTime.Now.ToLongDateString() + " (" + DateTime.Now.ToShortTimeString() + ")\n";
                logText += "======================================================= \n";
                File.AppendAllText(logFileName, logText);
               
                // Runs once, after all apps have imported; an empty manifest still triggers it.
                var updateFormRoleProc = await appManager.FormRoleUpdateProcedureAsync(request);
                if (updateFormRoleProc.Status.Equals(ResponseStatus.Error))
                {
                    logText = "Error while executing the FormRoleUpdateProcedure :- " + updateFormRoleProc.Message + "\n";
                    File.AppendAllText(logFileName, logText);
                    return ActionResponse.CreateErrorResponse("417", "Error while executing the FormRoleUpdateProcedure - " + updateFormRoleProc.Message);
                }
                logText = "Form role procedure executed successfully \n";
                File.AppendAllText(logFileName, logText);
                // Template providers are refreshed only after the form role procedure succeeds.
                var _templateManager = DependencyConfig.Resolve<ITemplateManager>();
                ActionResponse response = await _templateManager.RefreshProvidersAsync(request);
                if (response.Status.Equals(ResponseStatus.Error))
                {
                    logText = "Error while refreshing template providers :- " + response.Message + "\n";
                    File.AppendAllText(logFileName, logText);
                    return ActionResponse.CreateErrorResponse("417", "Error while refreshing template providers - " + response.Message);
                }
                logText = "Template providers refreshed successfully \n";
                File.AppendAllText(logFileName, logText);

                logText = "Dashboard import started at - " + DateTime.Now.ToLongDateString() + " (" + DateTime.Now.ToShortTimeString() + ")\n";
                logText += "======================================================= \n";
                File.AppendAllText(logFileName, logText);
                // The dashboard import finds its file from the working directory and
                // configuration, not from XmlFilePath, so a caller path does not redirect it.
                response = await ExecuteImportDashBoardAsync(request);
                if (response.Status.Equals(ResponseStatus.Error))
                {
                    logText = "Error while importing dashboards : - " + response.Message +"\n";
                    File.AppendAllText(logFileName, logText);
                    return ActionResponse.CreateErrorResponse("417", "Error while importing dashboards : - " + response.Message);
                }
                logText = "Dashboards imported successfully at - " + DateTime.Now.ToLongDateString() + " (" + DateTime.Now.ToShortTimeString() + ")\n";
                File.AppendAllText(logFileName, logText);

                return ActionResponse.CreateSuccessResponse("Imports completed successfully");
            }
            catch (Exception ex)
            {
                // appName holds the last app started, or is empty, so the message may name an app
                // even when a follow-up step failed.
                logText = "Error in  " + appName + " :- " + ex.Message.ToString();
                File.AppendAllText(logFileName, logText);
                return ActionResponse.CreateErrorResponse("Error in " + appName + " :", appName + " : - " + ex.Message.ToString());
            }
        }


        #region Notifications

        /// <summary>
        /// Imports every report from one XML file through the report manager and returns that
        /// manager's Code on failure.
        /// </summary>
        public async Task<ActionResponse> ExecuteNotificationReportsImportAsync(ActionRequest request, string XmlFilePath)
        {
            // A fixed file name is used both for the file lookup and in the error messages.
            var filename = "NotificationRules_Reports";
            try
            {
                
                var appManager = DependencyConfig.Resolve<IAppManager>();
                var ruleManager = DependencyConfig.Resolve<Automation.Managers.IRuleManager>();
                var reportManager = DependencyConfig.Resolve<Analytics.Managers.IReportManager>();
                var fileHelper = DependencyConfig.Resolve<Core.Helpers.IFileHelper>();

                string path = string.Empty;
                var exportFilePath = string.Empty;
                var xmlPath = ConfigurationRegistry.Configuration["ExportFilePath:NotificationFilePath"];

                // In both branches exportFilePath ends up as the base folder plus the configured
                // NotificationFilePath, for example C:\exp plus \notif giving C:\exp\notif.
                if (!string.IsNullOrEmpty(XmlFilePath))
                {
                    path = XmlFilePath + xmlPath;
                    exportFilePath = XmlFilePath  + xmlPath;
                }
                else
                {
                    path = Directory.GetCurrentDirectory() + xmlPath;
                    exportFilePath = Directory.GetCurrentDirectory() + ConfigurationRegistry.Configuration["ExportFilePath:NotificationFilePath"];
                }
                
                // The "\\\\" literal inserts two backslash characters, so the file becomes, for
                // example, C:\exp\notif\\NotificationRules_Reports.xml.
                var filePath = fileHelper.GetFileInfo(exportFilePath + "\\\\" + filename+".xml");
                ActionResponse<Report> importresult = await reportManager.ImportAllReportsAsync(request, filePath);                
                        
                // An error status keeps the report manager's own Code and prefixes the file name
                // to its message.
                if (importresult.Status.Equals(ResponseStatus.Error))
                {
                    return ActionResponse.CreateErrorResponse(importresult.Code, "Error while importing \"" + filename + "\" - " + importresult.Message);
                }
                return ActionResponse.CreateSuccessResponse("Reports Imported Successfully");
            }
            catch (Exception ex)
            {
                // Exceptions, including those thrown while resolving services or building the file
                // info, become an error response that names the file.
                return ActionResponse.CreateErrorResponse("Error While Importing " + filename, filename + " - " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Same flow as the report import, but the file goes to the rule manager's
        /// ImportRuleProvidersAsync.
        /// </summary>
        public async Task<ActionResponse> ExecuteNotificationRuleProvidersImportAsync(ActionRequest request, string XmlFilePath)
        {
            var filename = "RuleProiders";
            try
            {
                var appManager = DependencyConfig.Resolve<IAppManager>();
                var ruleManager = DependencyConfig.Resolve<Automation.Managers.IRuleManager>();
                var reportManager = DependencyConfig.Resolve<Analytics.Managers.IReportManager>();
                var fileHelper = DependencyConfig.Resolve<Core.Helpers.IFileHelper>();

                string path = string.Empty;
                var exportFilePath = string.Empty;
                var xmlPath = ConfigurationRegistry.Configuration["ExportFilePath:NotificationFilePath"];

                if (!string.IsNullOrEmpty(XmlFilePath))
                {
                    path = XmlFilePath + xmlPath;
                    exportFilePath = XmlFilePath + xmlPath;
                }
                else
                {
                    path = Directory.GetCurrentDirectory() + xmlPath;
                    exportFilePath = Directory.GetCurrentDirectory() + ConfigurationRegistry.Configuration["ExportFilePath:NotificationFilePath"];
                }

                // The file name comes from the filename variable as written, for example
                // C:\exp\notif\\RuleProiders.xml.
                var filePath = fileHelper.GetFileInfo(exportFilePath + "\\\\" + filename + ".xml");
                ActionResponse<List<string>> importresult = await ruleManager.ImportRuleProvidersAsync(request, filePath);


                // Passes through the rule manager's Code on failure.
                if (importresult.Status.Equals(ResponseStatus.Error))
                {
                    return ActionResponse.CreateErrorResponse(importresult.Code, "Error while importing \"" + filename + "\" - " + importresult.Message);
                }
                return ActionResponse.CreateSuccessResponse("RuleProviders Imported Successfully");
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("Error While Importing " + filename, filename + " - " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same flow again, but with the Rules file and ImportRulesAsync.
        /// </summary>
        public async Task<ActionResponse> ExecuteNotificationRulesImportAsync(ActionRequest request, string XmlFilePath)
        {
            var filename = "Rules";
            try
            {
                var appManager = DependencyConfig.Resolve<IAppManager>();
                var ruleManager = DependencyConfig.Resolve<Automation.Managers.IRuleManager>();
                var reportManager = DependencyConfig.Resolve<Analytics.Managers.IReportManager>();
                var fileHelper = DependencyConfig.Resolve<Core.Helpers.IFileHelper>();

                string path = string.Empty;
                var exportFilePath = string.Empty;
                var xmlPath = ConfigurationRegistry.Configuration["ExportFilePath:NotificationFilePath"];

                if (!string.IsNullOrEmpty(XmlFilePath))
                {
                    path = XmlFilePath+xmlPath;
                    exportFilePath = XmlFilePath + xmlPath;
                }
                else
                {
                    path = Directory.GetCurrentDirectory() + xmlPath;
                    exportFilePath = Directory.GetCurrentDirectory() + ConfigurationRegistry.Configuration["ExportFilePath:NotificationFilePath"];
                }

                var filePath = fileHelper.GetFileInfo(exportFilePath + "\\\\" + filename + ".xml");
                // A result with error status is turned into an error response below; a thrown
                // exception goes to the catch block.
                ActionResponse<List<string>> importresult = await ruleManager.ImportRulesAsync(request, filePath);


                if (importresult.Status.Equals(ResponseStatus.Error))
                {
                    return ActionResponse.CreateErrorResponse(importresult.Code, "Error while importing \"" + filename + "\" - " + importresult.Message);
                }
                return ActionResponse.CreateSuccessResponse("Rules Imported Successfully");
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("Error While Importing " + filename, filename + " - " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
