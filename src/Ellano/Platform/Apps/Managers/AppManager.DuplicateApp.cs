/*
 * Duplicates an installed app by exporting it, renaming the exported items and importing them
 * again as new apps. The export result's items are changed in place, then the same list goes to
 * the import. The outcome is reported only through a user notification sent at the end. The
 * returned response does not reflect whether the duplication worked.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Apps.Requests;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        public async Task<ActionResponse<List<string>>>DuplicateAppAsync(ActionRequest request, Requests.InstalledApp obj)
        {
                // The export is called with this converted request, while the import later
                // receives the original request.
                var requestObj = SelectRequest.FromRequest(request);
                string notification_title = string.Empty;
                string notification_message = string.Empty;
                var currentStep = string.Empty;
                try
                {
                // currentStep names the current stage so the catch block can say where an exception
                // came from.
                currentStep = "App Export";
                // The result is dynamic, so Status, Message, Result and the item members below are
                // resolved only at runtime.
                dynamic exportResult = await this.ExportAppAsync(requestObj, obj.InstalledAppId, true);

                if (exportResult.Status == ResponseStatus.Error) 
                {
                    //error occured
                    notification_title = $"{obj.AppTitle} app duplication failed !";
                    notification_message = "Error at export !: - " + exportResult.Message;
                }
                else
                {
                    // With no exported items the import is skipped, and the title and message keep
                    // their initial values when the notification is sent.
                    if (exportResult.Result.Count > 0)
                    {

                        foreach (var item in exportResult.Result)
                        {

                            // Items with a parent static key are child apps. Each such item takes
                            // the NewAppTitle of the child entry whose OldAppTitle is its title, or
                            // the main title if there is none, and keeps its exported icon.
                            if (!string.IsNullOrEmpty(item.ParentAppUniqueKey.StaticKey))
                            {
                                // Child entries without a NewAppTitle are ignored, the OldAppTitle
                                // must equal the exported title exactly, and only the first match
                                // is used.
                                var childApp = obj.ChildApps.Where(x => x.NewAppTitle != null && x.OldAppTitle == (string)item.AppTitle).Select(x => x).ToList();
                                if (childApp.Count > 0)
                                item.AppTitle = childApp[0].NewAppTitle;
                                else
                                item.AppTitle = obj.AppTitle;
                                childApp = null;
                            }
                            else
                            {
                                // Items without a parent static key are treated as the main app
                                // and take both the new title and the new icon.
                                item.AppTitle = obj.AppTitle;
                                item.IconName = obj.IconName;
                            }
                        
                        }

                    currentStep = "App Import";

                    // The renamed export items are passed straight to the import, so the changes
                    // made in the loop above are what get created.
                    var importResult = await ImportAppAsync(request, true, exportResult.Result);
                

                if (importResult.Status == ResponseStatus.Error) {
                    //error occured
                    notification_title = obj.AppTitle + " app duplication failed !";
                    notification_message = "Error at import!: - " + importResult.Message;
                }
                else
                {
                    //check if any partial errors
                    if (importResult.Status == ResponseStatus.Partial)
                    {
                        // For a partial status, Result holds the error texts; for example ["a",
                        // "b"] gives the message "Errors : - a; \nb".
                        var errors = string.Join("; \n", importResult.Result);
                        notification_message = "Errors : - " + errors;
                        notification_title = obj.AppTitle + " app duplication completed with partial errors !";
                        errors = null;
                    }
                    else {
                        notification_title= obj.AppTitle + " app duplication completed successfully";
                        notification_message = "Success : - " + obj.AppTitle + " imported successully ";
                    }
                }
                    }

                }
                }
                   catch (Exception ex)
                {
               
                    notification_title = obj.AppTitle + " app duplication failed !";
                    // The stack trace is appended to the message, so the user notification carries
                    // it.
                    notification_message = "Exception at " + currentStep + " ! : - " + ex.Message + "\n" + ex.StackTrace;
                }

                // This call sits after the try/catch, so it runs after success, failure or an
                // exception, but an exception from the call itself is not caught here.
                await notifyUserAsync(request, notification_title, notification_message);

                // Status is always Success once the notification has been sent, so callers must
                // not read it as the duplication result.
                var response = new ActionResponse<List<string>>
                {
                    Status = ResponseStatus.Success,
                    Message = "Duplicate App Creation Process completed"
                };
                return response;
        }
    }
}
