/*
 * Locks or unlocks an installed app's records in bulk and then logs the action. It looks up the
 * installed app and its default doc type, updates every row of that doc type's table whose
 * configured lock-date column lies in the date range, and then saves a lock record through a
 * dynamic form. Each later step runs only when the earlier lookup or update returned a result.
 * Failures of the update, of the lock record or of the lock-date configuration come back as "417"
 * error responses.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Locks (IsLock true) or unlocks the app's records whose lock-date column falls between
        /// FromDate and ToDate. Returns success when the installed app or its doc type is not
        /// found, and also when the lock form is missing.
        /// </summary>
        public async Task<ActionResponse> SetLockAsync(ActionRequest request, long InstalledAppId, DateTime FromDate, DateTime ToDate, bool IsLock)
        {
            // Lookups use this select request, while the update and the form save below get the
            // original request.
            var srequest = SelectRequest.FromRequest(request);

            var appManeger = DependencyConfig.Resolve<IAppManager>();
            
            SelectResponse<InstalledApp> installedApp = await appManeger.GetInstalledAppAsync(srequest, InstalledAppId);
            
            if (installedApp.Result != null)
            {
                var docType = await doctypeManager.GetDocTypeAsync(srequest, installedApp.Result.DefaultDocTypeId);

                if (docType.Result != null)
                {
                    // The same three columns are written for both lock and unlock; only
                    // issystemlock differs, taking the value of IsLock.
                    Dictionary<string, object> val = new Dictionary<string, object>()
                    {
                        ["lastupdatedby"] = request.Identity.UserId,
                        ["lastupdateddate"] = DateTime.UtcNow,
                        ["issystemlock"] = IsLock
                    };
                    
                    // A LockAppliedOn of zero means no lock-date property is configured, so
                    // nothing is updated and an error is returned.
                    if (installedApp.Result.LockAppliedOn != 0)
                    {
                        var lockProperty = await doctypeManager.GetDocPropertybyIdAsync(srequest, installedApp.Result.LockAppliedOn);

                        // Rows must match both the date range on the configured property's column
                        // and this installed app's id.
                        var filter = Exp
                            .Between(lockProperty.Result.DocPropertyName.ToString(), FromDate, ToDate) &
                            Exp.Eq("InstalledAppId", installedApp.Result.InstalledAppId);
                        // The doc type name is used as the table name for the update.
                        var qry = new Update(docType.Result.DocTypeName).Values(val).Where(filter);
                        var docupdate = await _repository.ExecuteAsync(request, qry);
                        
                        if (docupdate.Status == ResponseStatus.Success)
                        {
                            // The lock record is saved only after the row update succeeds, so a
                            // failed save leaves the rows already changed.
                            var form = await GetFormAsync(srequest,"Ellano_Platform_Lock_CreateForm");
                            
                            if (form.Result != null)
                            {
                                dynamic obj = new ExpandoObject();
                                obj.lockid = 0;
                                obj.appid = installedApp.Result.InstalledAppId;
                                obj.fromdate = FromDate;
                                obj.todate = ToDate;
                                // Lock is stored as type 1 and unlock as type 2.
                                obj.locktypeid = IsLock ? 1 : 2;
                                var res = await this.SaveDynFormAsync(request, form.Result.FormId, obj);
                                if (res.Status == ResponseStatus.Error)
                                {
                                    return ActionResponse.CreateErrorResponse("417", res.Message.ToString());
                                }
                            }
                        }
                        else
                        {
                            return ActionResponse.CreateErrorResponse("417", "Lock update failed");
                        }
                    }
                    else
                    {
                        return ActionResponse.CreateErrorResponse("417", "Please Configure LockAppledOn");
                    }

                }

            }
            // For example, IsLock false gives "UnLocked Successfully".
            var msg=IsLock ? "Locked" : "UnLocked";
            return ActionResponse.CreateSuccessResponse($"{msg} Successfully");
        }
    }
}
