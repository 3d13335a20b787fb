/*
 * Manages instant reminders. It stores a reminder together with its pipe-separated column filters
 * and a per-user default report. It sends due reminders by pulling rows from a report and handing
 * each recipient row to an action provider, and it moves reminders between tenants as XML. Writes
 * go through the repository inside a request transaction, and each method commits or rolls back
 * only when it opened that transaction itself. Status changes set both ReminderStatus and the
 * stage whose name matches the status enum, and the scheduler picks reminders by that stage name,
 * so status and stage must stay in step. Export swaps local ids for report unique ids, action
 * system names and the reminder RefGuid, and import resolves them back in each tenant before
 * reusing the normal save path.
 */
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Objects;
using Ellano.Platform.Reminders.Entities;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Reminders.Managers;
using Action = Ellano.Platform.Automation.Infos.Action;
using File = Ellano.Core.Helpers.Files.Infos.File;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Data;
using Ellano.Platform.Common.Infos;
using Ellano.Security.Principal;
using Ellano.Core;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Enums;
using Newtonsoft.Json;
using System.Dynamic;

namespace Ellano.Platform.Communications.Reminders.Managers
{
    using Requests = Ellano.Platform.Reminders.Requests;
    using DynamicFilters = Ellano.Platform.Analytics.Requests.DynamicFilters;
    using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;
    using Report = Ellano.Platform.Analytics.Infos.Report;
    using Tenant = Ellano.Platform.Common.Infos.Tenant;
    /// <summary>
    /// Collaborating managers are resolved from DependencyConfig inside each method rather than
    /// kept as fields, so each call uses whatever the container supplies at that moment.
    /// </summary>
    class InstantReminderManager : Ellano.Platform.Managers.BaseManager, IInstantReminderManager
    {
        #region "InstantReminder"

        /// <summary>
        /// Creates a reminder when InstantReminderId is 0 and otherwise updates the stored one,
        /// leaving it in Draft status either way. A failed validation returns 417 before any
        /// transaction is opened. After the reminder is saved, its filters and, if flagged, the
        /// user's default report are saved with the same request, and the reminder is read back in
        /// view form for the response.
        /// </summary>
        [ActionMethod(ApiName = "Save instant reminder", AppName = "instantreminders", Description = "to Save instant reminder",
       UniqueName = "ellano_reminders_saveinstantreminder", MethodName = "saveinstantreminder", ModuleName = "platform",
       PackageName = "ellano")]
        public async Task<ActionResponse<InstantReminder>> SaveInstantReminderAsync(ActionRequest request, Requests.InstantReminder obj)
        {
            var _stageManager = DependencyConfig.Resolve<IStageManager>();
            var validationResult = await obj.ValidateAsync(request);
            if (validationResult.Status == ResponseStatus.Failed) return ActionResponse<InstantReminder>.CreateErrorResponse("417", validationResult.Message);

            // Commit and rollback below run only when StartedLocal shows this call opened the
            // transaction, leaving control to any caller that already holds one on the request.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                InstantReminderEntity entity;
                // Only new entities take InstalledAppId from the input; an existing reminder keeps
                // its app, which is what the stage lookup below uses.
                if (obj.InstantReminderId == 0)
                {
                    entity = new InstantReminderEntity();
                    entity.__IsNewEntity = true;
                    entity.InstalledAppId = obj.InstalledAppId;
                }
                else
                {
                    // An update loads the stored entity first, so any column not copied below
                    // keeps its saved value.
                    entity = await _repository.GetAsync<InstantReminderEntity>(sRequest, obj.InstantReminderId);
                }
                // A reminder without a stage gets the stage named after
                // InstantReminderStatus.Draft for its installed app; if no such stage exists
                // StageId stays 0 and the lookup is tried again on the next save.
                if (entity.StageId == 0)
                {
                    var stageInfo = await _stageManager.GetStageAsync(sRequest, entity.InstalledAppId, InstantReminderStatus.Draft.ToString());
                    if (stageInfo.Result != null)
                    {
                        entity.StageId = stageInfo.Result.StageId;
                    }
                }
                entity.ActionId = obj.ActionId;
                entity.Subject = obj.Subject;
                entity.Body = obj.Body;
                entity.ReportId = obj.ReportId;
                entity.ExecutionDate = obj.ExecutionDate;
                entity.IsScheduled = obj.IsScheduled;
                entity.Users = obj.Users;
                entity.String1 = obj.String1;
                entity.String2 = obj.String2;
                entity.String4 = obj.String4;
                entity.String5 = obj.String5;
                // Every save resets ReminderStatus to Draft, even for a reminder that was Active
                // or Completed, while an existing non-zero StageId is left unchanged.
                entity.ReminderStatus = (int)InstantReminderStatus.Draft;
                entity.ExecutionDate = obj.ExecutionDate;
                entity.String3 = obj.String3;
                entity.ExternalReportId = obj.ExternalReportId;
                // New reminders always get a fresh Guid and ignore any RefGuid on the input;
                // updates take RefGuid from the input, so an update sent without one overwrites
                // the stored value.
                entity.RefGuid = entity.__IsNewEntity ? Guid.NewGuid().ToString() : obj.RefGuid;
                // For an unscheduled reminder the execution date becomes the current UTC time,
                // which makes it due at once under the ExecutionDate <= UtcNow condition the
                // scheduler uses.
                if (!obj.IsScheduled)
                {
                    entity.ExecutionDate = DateTime.UtcNow;
                }
                // entity is replaced by the repository's result, so afterwards its __Id holds the
                // stored key.
                var subres = await _repository.SaveAsync(request, entity);
                entity = subres.Result;

                // Success is taken from either a Success status or a non-zero key, so a save
                // reporting another status still counts if the entity came back with an id.
                if (subres.Status == Ellano.Platform.Data.ResponseStatus.Success || entity.__Id != 0)
                {
                    obj.InstantReminderId = entity.__Id;
                    // ReminderFilters must not be null. Each filter is tied to this reminder's id
                    // before saving, and the responses of these saves are not inspected, so a
                    // rejected filter does not roll back the reminder.
                    if (obj.ReminderFilters.Count > 0)
                    {
                        foreach (var reminderFilter in obj.ReminderFilters)
                        {
                            reminderFilter.InstantReminderId = entity.__Id;
                            await SaveReminderFilterAsync(request, reminderFilter);
                        }

                    }
                    // DefaultReminderReport must not be null; the current user's default report is
                    // written only when IsDefault is true.
                    if (obj.DefaultReminderReport.IsDefault)
                    {
                        await SaveDefaultReminderReportAsync(request, obj.DefaultReminderReport);
                    }
                    // Reading back through the view query gives the response the same shape as
                    // GetInstantReminderAsync rather than the raw entity.
                    var instantReminderInfoRes = await GetInstantReminderAsync(sRequest, entity.__Id);

                    InstantReminder instantReminderInfo = instantReminderInfoRes.Result;

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                    return ActionResponse<InstantReminder>.CreateSuccessResponse("Reminder Saved Successfully", instantReminderInfo);
                }

                // Reached only when the save reported failure and returned no key.
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();

                return ActionResponse<InstantReminder>.CreateErrorResponse("417", "Reminder Saving failed");

            }
        }

        /// <summary>
        /// Adds an equality on InstantReminderId to whatever filter the request already carries, so
        /// the caller's scoping still applies. A non-matching id yields a null Result, which
        /// several callers test for.
        /// </summary>
        [SelectMethod(ApiName = "get instantremainder by id", AppName = "instantreminders", Description = "Get instantreaminder by id",
        UniqueName = "ellano_reminders_getinstantreminder", MethodName = "Getinstantreminder", ModuleName = "platform",
        PackageName = "ellano", ParamName1 = "InstantReminderId")]
        public async Task<SelectResponse<InstantReminder>> GetInstantReminderAsync(SelectRequest request, long InstantReminderId)
        {
            Exp filter = Exp.Eq(InstantReminder.Property.InstantReminderId.ToString(), InstantReminderId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<InstantReminder>(request.Filter(filter));
        }

        //Method to Get instantreminder(s)
        public async Task<SelectResponse<List<InstantReminder>>> GetInstantRemindersAsync(SelectRequest request, int InstantReminderStatus)
        {
            // Matches reminders whose ReminderStatus column equals the given integer and whose
            // ExecutionDate is not after the current UTC time; for example, with the Active value
            // at 10:00, a reminder due at 09:30 matches and one due at 10:30 does not.
            Exp filter = Exp.Eq(InstantReminder.Property.ReminderStatus.ToString(), InstantReminderStatus);
            filter &= Exp.Le(InstantReminder.Property.ExecutionDate.ToString(), DateTime.UtcNow);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetListAsync<InstantReminder>(request.Filter(filter));
        }
        public async Task<SelectResponse<List<InstantReminder>>> GetActiveInstantRemindersAsync(SelectRequest request)
        {
            // Unlike GetInstantRemindersAsync this matches StageName against the text of
            // InstantReminderStatus.Active, not the ReminderStatus column, so it depends on stages
            // being named after the enum values; only reminders already due by UTC now are
            // returned.
            Exp filter = Exp.Eq(InstantReminder.Property.StageName.ToString(), InstantReminderStatus.Active.ToString());
            filter &= Exp.Le(InstantReminder.Property.ExecutionDate.ToString(), DateTime.UtcNow);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetListAsync<InstantReminder>(request.Filter(filter));
        }
        public async Task<SelectResponse<List<InstantReminder>>> GetAllInstantRemindersAsync(SelectRequest request)
        {
            // No status or date condition is added; only the request's own filter applies.
            return await GetListAsync<InstantReminder>(request);
        }
        /// <summary>
        /// Sets ReminderStatus and moves StageId to the stage named after that status for
        /// obj.InstalledAppId, keeping status and stage aligned; obj must carry InstantReminderId,
        /// ReminderStatus and InstalledAppId. If the reminder does not exist nothing is saved, yet
        /// the transaction is still committed and success is returned.
        /// </summary>
        public async Task<ActionResponse> UpadateInstantReminderStatusAsync(ActionRequest aRequest, Requests.InstantReminder obj)
        {
            var _stageManager = DependencyConfig.Resolve<IStageManager>();

            using (RequestTransaction requestTrans = await aRequest.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(aRequest);
                var instantReminder = await _repository.GetAsync<InstantReminderEntity>(sRequest, obj.InstantReminderId);

                if (instantReminder != null)
                {
                    instantReminder.ReminderStatus = obj.ReminderStatus;

                    // The integer is cast to the enum and its name is used as the stage name, so
                    // the Completed value looks up the stage called "Completed"; if no stage has
                    // that name the previous StageId stays.
                    InstantReminderStatus stagename = (InstantReminderStatus)obj.ReminderStatus;
                    var stageinfo = await _stageManager.GetStageAsync(sRequest, obj.InstalledAppId, stagename.ToString());
                    if (stageinfo.Result != null)
                    {
                        instantReminder.StageId = stageinfo.Result.StageId;

                    }
                    // The save result is not inspected; the success message below is returned
                    // regardless.
                    await _repository.SaveAsync(aRequest, instantReminder);
                }

                if (requestTrans.StartedLocal) await aRequest.CommitTransactionAsync();

                return ActionResponse.CreateSuccessResponse("InstantReminder Status Updated successfully");
            }
        }
        /// <summary>
        /// Previews the rows a reminder would be sent to, built the same way as in
        /// ExecuteInstantRemindersAsync but without changing any status, and returns them as a JSON
        /// string. The reminder and its report must exist. The isduplicate argument, not the stored
        /// IsDuplicate flag, decides whether rows are de-duplicated.
        /// </summary>
        [SelectMethod(ApiName = "get Getrecipients by id", AppName = "instantreminders", Description = "Get Getrecipients by id",
        UniqueName = "ellano_reminders_getinstantreminderrecipients", MethodName = "Getrecipients", ModuleName = "platform",
        PackageName = "ellano", ParamName1 = "InstantReminderId", ParamName2 = "Isduplicate")]
        //Added for filtering report based on dynamic data.
        public async Task<SelectResponse> GetrecipientsAsync(SelectRequest srequest, long InstantReminderId, bool isduplicate)
        {
            var _reportManager = DependencyConfig.Resolve<IReportManager>();

            SelectResponse<InstantReminder> instantReminder = await GetInstantReminderAsync(srequest, InstantReminderId);
            List<DynamicFilters> dynamicFilters = new List<DynamicFilters>();
            ReportViewer reportviewer = new ReportViewer();
            SelectResponse<Report> reportInfo = await _reportManager.GetReportAsync(srequest, instantReminder.Result.ReportId);
            SelectResponse<List<ReminderFilter>> reminderFiltersInfo = await GetReminderFiltersAsync(srequest, InstantReminderId);
            // Each filter with values becomes an In condition on its column. Values are stored
            // pipe-separated and empty pieces are dropped, so "A|B||C" yields A, B and C, while a
            // filter whose ColumnValues is null or empty adds no condition at all.
            if (reminderFiltersInfo.Result.Count > 0)
            {
                foreach (var reminderFilter in reminderFiltersInfo.Result)
                {
                    if (!string.IsNullOrEmpty(reminderFilter.ColumnValues))
                    {
                        dynamicFilters.Add(new DynamicFilters()
                        {
                            ParameterName = reminderFilter.ColumnName,
                            ExpOp = (int)Ellano.Data.Enums.ExpOp.In,
                            ParameterValues = reminderFilter.ColumnValues.Split('|', StringSplitOptions.None).Where(x => x != string.Empty).Select(x => (object)x).ToList()
                        });
                    }
                }
            }
            // The viewer points at the report's data list and report id, and the dynamic filters
            // are the only input that comes from the reminder itself.
            reportviewer.DatalistId = reportInfo.Result.DataListId;
            reportviewer.ReportId = reportInfo.Result.ReportId;
            reportviewer.Filter = dynamicFilters;
            // Users holds the contact column name wrapped in pipes, and removing them gives the
            // column key, for example "|Email|" becomes "Email". That column must exist in the
            // report data, because the DataRow indexer throws on an unknown column name.
            string contactcolumn = instantReminder.Result.Users.Replace("|", "");
            List<ExpandoObject> rowsdata = new List<ExpandoObject>();
            List<object> datainfo = new List<object>();
            List<object> filterlist = new List<object>();
            // The report query runs with the dynamic filters, and its result is cast to DataTable,
            // so the call must return one.
            var dt = (DataTable)await _reportManager._GetReportDataFromRDBAsync(srequest, reportviewer, reportInfo.Result, false);
            // When duplicates are not allowed, rows are grouped by the contact value and the first
            // row of each group is kept; rows whose contacts are a, b, a leave the first a and the
            // b. If there are no rows, CopyToDataTable throws InvalidOperationException.
            if (!isduplicate)
                dt = dt.AsEnumerable()
               .GroupBy(r => new { Col1 = r[contactcolumn] })
               .Select(g => g.FirstOrDefault())
               .CopyToDataTable();
            // Json.NET writes a DataTable as an array of objects, one per row, keyed by column
            // name.
            string finaldata = JsonConvert.SerializeObject(dt);
            return new SelectResponse()
            {
                Result = finaldata
            };
        }
        /// <summary>
        /// Stores the IsDuplicate flag, which ExecuteInstantRemindersAsync reads to decide whether
        /// recipient rows are de-duplicated by contact column. An unknown id rolls back a locally
        /// opened transaction and returns 404, and the success response carries the new flag value.
        /// </summary>
        [ActionMethod(ApiName = "Update isDuplicate", AppName = "instantreminders", Description = "Update isduplicate",
       UniqueName = "ellano_reminders_Updateinstantreminder", MethodName = "UpdateIsduplicate", ModuleName = "platform",
       PackageName = "ellano", ParamName1 = "InstantReminderId", ParamName2 = "isDuplicate")]
        public async Task<ActionResponse> UpadateInstantReminderAsync(ActionRequest aRequest, long InstantReminderId, bool isDuplicate)
        {
            using (RequestTransaction requestTrans = await aRequest.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(aRequest);
                var instantReminder = await _repository.GetAsync<InstantReminderEntity>(sRequest, InstantReminderId);

                if (instantReminder != null)
                {
                    instantReminder.IsDuplicate = isDuplicate;

                    await _repository.SaveAsync(aRequest, instantReminder);

                    if (requestTrans.StartedLocal) await aRequest.CommitTransactionAsync();

                    return ActionResponse.CreateSuccessResponse("InstantReminder isduplicate Status Updated successfully", isDuplicate);
                }

                if (requestTrans.StartedLocal) await aRequest.RollbackTransactionAsync();

                return ActionResponse.CreateErrorResponse("404", "Data Not Found");
            }
        }

        #endregion "InstantReminder"

        #region "Reminder Filter"

        //method to save and update instantreminderfilter
        public async Task<ActionResponse<ReminderFilter>> SaveReminderFilterAsync(ActionRequest request, Requests.ReminderFilter obj)
        {

            // Creates a filter when ReminderFilterId is 0, otherwise loads the stored one and
            // overwrites its ReportId, ColumnName, ColumnValues and InstantReminderId. A failed
            // validation returns 417 before the store is touched, and a saved filter is read back
            // in view form for the response.
            var validationResult = await obj.ValidateAsync(request);
            if (validationResult.Status == ResponseStatus.Failed) return ActionResponse<ReminderFilter>.CreateErrorResponse("417", validationResult.Message);

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                ReminderFilterEntity entity;
                if (obj.ReminderFilterId == 0)
                {
                    entity = new ReminderFilterEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    // Loading first keeps any stored column that is not copied below.
                    entity = await _repository.GetAsync<ReminderFilterEntity>(sRequest, obj.ReminderFilterId);
                }
                entity.ReportId = obj.ReportId;
                entity.ColumnName = obj.ColumnName;
                // ColumnValues stays one pipe-separated string; it is split only when a report is
                // filtered by it.
                entity.ColumnValues = obj.ColumnValues;
                entity.InstantReminderId = obj.InstantReminderId;
                var subres = await _repository.SaveAsync(request, entity);
                entity = subres.Result;
                // Same success rule as the reminder save: a Success status or a non-zero key.
                if (subres.Status == Ellano.Platform.Data.ResponseStatus.Success || entity.__Id != 0)
                {
                    obj.ReminderFilterId = entity.__Id;
                    var reminderFiletrInfoRes = await GetReminderFilterAsync(sRequest, entity.__Id);

                    ReminderFilter reminderFiletrInfo = reminderFiletrInfoRes.Result;

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                    return ActionResponse<ReminderFilter>.CreateSuccessResponse("ReminderFilter Saved Successfully", reminderFiletrInfo);
                }

                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();

                return ActionResponse<ReminderFilter>.CreateErrorResponse("417", "ReminderFilter Saving failed");

            }
        }

        /// <summary>
        /// Looks up a reminder by RefGuid, the value that export carries and that import and the
        /// cross-tenant status change match on.
        /// </summary>
        public async Task<SelectResponse<InstantReminder>> GetInstantReminderByRefGuidAsync(SelectRequest srequest, string RefGuid)
        {
            Exp filter = Exp.Eq(InstantReminder.Property.RefGuid.ToString(), RefGuid);
            return await GetSingleAsync<InstantReminder>(srequest.Filter(filter));
        }

        public async Task<SelectResponse<ReminderFilter>> GetReminderFilterAsync(SelectRequest request, long ReminderFilterId)
        {
            // Keyed lookup that returns a saved filter in view form, combined with any filter
            // already on the request.
            Exp filter = Exp.Eq(ReminderFilter.Property.ReminderFilterId.ToString(), ReminderFilterId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;

            return await GetSingleAsync<ReminderFilter>(request.Filter(filter));
        }

        public async Task<SelectResponse<List<ReminderFilter>>> GetReminderFiltersAsync(SelectRequest request, long InstantReminderId)
        {
            // Lists all filters of one reminder within any filter already on the request; the
            // preview, the send run and export all build on this list.
            Exp filter = Exp.Eq(ReminderFilter.Property.InstantReminderId.ToString(), InstantReminderId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;

            return await GetListAsync<ReminderFilter>(request.Filter(filter));
        }
        public async Task<SelectResponse<List<ReminderFilter>>> GetReminderFiltersAsync(SelectRequest request)
        {
            // Overload without a reminder condition, so only the request's own filter applies.
            return await GetListAsync<ReminderFilter>(request);
        }
        #endregion "Reminder Filter"

        #region "DefaultReminderReport"

        //method to save and update defaultreminder
        public async Task<ActionResponse<DefaultReminderReport>> SaveDefaultReminderReportAsync(ActionRequest request, Requests.DefaultReminderReport obj)
        {
            // Saves the current user's default reminder report. The user id always comes from the
            // request identity, never from the input, and a failed validation returns 417 before
            // any transaction is opened.
            var validationResult = await obj.ValidateAsync(request);
            if (validationResult.Status == ResponseStatus.Failed) return ActionResponse<DefaultReminderReport>.CreateErrorResponse("417", validationResult.Message);

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                // If the user already has a default report, its id replaces obj.DefaultReportId,
                // so repeated saves update that row instead of adding another, whatever id the
                // caller sent.
                var defaultReportInfo = await GetDefaultReminderReportByUserIdAsync(sRequest, request.Identity.UserId);
                if (defaultReportInfo.Result != null)
                {
                    obj.DefaultReportId = defaultReportInfo.Result.DefaultReportId;
                }

                DefaultReminderReportEntity entity;
                if (obj.DefaultReportId == 0)
                {
                    entity = new DefaultReminderReportEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    // An existing row is loaded so that only ReportId, UserId and IsDefault
                    // change.
                    entity = await _repository.GetAsync<DefaultReminderReportEntity>(sRequest, obj.DefaultReportId);
                }
                entity.ReportId = obj.ReportId;
                entity.UserId = request.Identity.UserId;
                entity.IsDefault = obj.IsDefault;
                var subres = await _repository.SaveAsync(request, entity);
                entity = subres.Result;
                if (subres.Status == Ellano.Platform.Data.ResponseStatus.Success || entity.__Id != 0)
                {
                    obj.DefaultReportId = entity.__Id;
                    var defaultReminderReportInfoRes = await GetDefaultReminderReportAsync(sRequest, entity.__Id);

                    DefaultReminderReport defaultReminderReportInfo = defaultReminderReportInfoRes.Result;

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                    return ActionResponse<DefaultReminderReport>.CreateSuccessResponse("DefaultReminderReport Saved Successfully", defaultReminderReportInfo);
                }

                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();

                return ActionResponse<DefaultReminderReport>.CreateErrorResponse("417", "DefaultReminderReport Saving failed");

            }

        }

        public async Task<SelectResponse<DefaultReminderReport>> GetDefaultReminderReportByUserIdAsync(SelectRequest request, long UserId)
        {
            // Finds a user's default report; SaveDefaultReminderReportAsync treats a null Result
            // as meaning the user has none yet.
            Exp filter = Exp.Eq(DefaultReminderReport.Property.UserId.ToString(), UserId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;

            return await GetSingleAsync<DefaultReminderReport>(request.Filter(filter));
        }

        public async Task<SelectResponse<DefaultReminderReport>> GetDefaultReminderReportAsync(SelectRequest request, long DefaultReportId)
        {
            // Reads a default report by its key, combined with any filter already on the request.
            Exp filter = Exp.Eq(DefaultReminderReport.Property.DefaultReportId.ToString(), DefaultReportId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;

            return await GetSingleAsync<DefaultReminderReport>(request.Filter(filter));
        }

        #endregion "DefaultReminderReport"

        #region "Schedular"
        /// <summary>
        /// Added to send scheduled reminder
        /// </summary>
        public async Task ExecuteInstantRemindersAsync(ActionRequest request)
        {

            // Sends every due reminder whose stage is Active. For each one it builds In filters
            // from the pipe-separated values and pulls the report rows, then moves the reminder to
            // InProgress and optionally de-duplicates the rows by contact column. Each row goes to
            // the action provider loaded from the action's assembly name, and the reminder is then
            // marked Completed. Reminders are handled one after another with awaited calls.
            IReflectionHelper helper = DependencyConfig.Resolve<IReflectionHelper>();
            var _reportManager = DependencyConfig.Resolve<IReportManager>();
            var _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            var srequest = SelectRequest.FromRequest(request);

            // Due means a stage named Active and an ExecutionDate at or before UTC now; the count
            // is written to the console.
            SelectResponse<List<InstantReminder>> instantremindersinfo = await GetActiveInstantRemindersAsync(srequest);
            Console.WriteLine("Instant Reminders Count - " + instantremindersinfo.Result.Count.ToString());

            if (instantremindersinfo.Result.Count > 0)
            {
                foreach (var instantReminder in instantremindersinfo.Result)
                {
                    List<DynamicFilters> dynamicFilters = new List<DynamicFilters>();
                    ReportViewer reportviewer = new ReportViewer();
                    SelectResponse<Report> reportInfo = await _reportManager.GetReportAsync(srequest, instantReminder.ReportId);
                    SelectResponse<Action> actionInfo = await _ruleManager.GetActionAsync(srequest, instantReminder.ActionId);
                    SelectResponse<List<ReminderFilter>> reminderFiltersInfo = await GetReminderFiltersAsync(srequest, instantReminder.InstantReminderId);
                    // Same column-key rule as GetrecipientsAsync: "|Phone|" becomes "Phone".
                    string contactcolumn = instantReminder.Users.Replace("|", "");
                    if (reminderFiltersInfo.Result.Count > 0)
                    {
                        foreach (var reminderFilter in reminderFiltersInfo.Result)
                        {
                            if (!string.IsNullOrEmpty(reminderFilter.ColumnValues))
                            {
                                dynamicFilters.Add(new DynamicFilters()
                                {
                                    ParameterName = reminderFilter.ColumnName,
                                    ExpOp = (int)Ellano.Data.Enums.ExpOp.In,
                                    ParameterValues = reminderFilter.ColumnValues.Split('|', StringSplitOptions.None).Where(x => x != string.Empty).Select(x => (object)x).ToList()
                                });
                            }
                        }
                    }
                    reportviewer.DatalistId = reportInfo.Result.DataListId;
                    reportviewer.ReportId = reportInfo.Result.ReportId;
                    reportviewer.Filter = dynamicFilters;
                    var dt = (DataTable)await _reportManager._GetReportDataFromRDBAsync(srequest, reportviewer, reportInfo.Result, false);
                    // This small request object carries only id, status and installed app, which
                    // is what UpadateInstantReminderStatusAsync reads, and it is reused for the
                    // Completed update.
                    var ireminder = new Requests.InstantReminder();
                    ireminder.InstantReminderId = instantReminder.InstantReminderId;
                    // Moving to InProgress also moves the stage away from Active, so a later
                    // scheduler pass no longer selects this reminder; this happens after the
                    // report data is fetched and before any row is sent.
                    ireminder.ReminderStatus = (int)InstantReminderStatus.InProgress;
                    ireminder.InstalledAppId = instantReminder.InstalledAppId;
                    await UpadateInstantReminderStatusAsync(request, ireminder);
                    // With IsDuplicate false, one row per contact value is kept, as in
                    // GetrecipientsAsync.
                    if (!instantReminder.IsDuplicate)
                        dt = dt.AsEnumerable()
                       .GroupBy(r => new { Col1 = r[contactcolumn] })
                       .Select(g => g.FirstOrDefault())
                       .CopyToDataTable();


                    // The provider is created by reflection from the action's AssemblyName; if
                    // that yields null, no rows are sent and the reminder stays InProgress.
                    IActionProvider actionProvider = helper.Create<IActionProvider>(actionInfo.Result.AssemblyName);
                    if (actionProvider != null)
                    {
                        // Rows are sent one at a time in table order, each awaited; an exception
                        // from the provider ends the whole run, so later reminders in the list are
                        // not processed.
                        foreach (DataRow row in dt.Rows)
                        {
                            await actionProvider.ExecuteInstantRemindersAsync(request, row, instantReminder);

                        }
                        // Completed is set only after every row has been handed to the provider.
                        ireminder.ReminderStatus = (int)InstantReminderStatus.Completed;
                        await UpadateInstantReminderStatusAsync(request, ireminder);
                    }


                }



            }
        }


        /// <summary>
        /// Applies the requested status and, when that status is Active, starts a send run through
        /// the reminder manager's task runner. Any exception rolls back a locally opened
        /// transaction and returns code 501 with the exception message.
        /// </summary>
        [ActionMethod(ApiName = "To Send Instant Reminder", AppName = "instantreminders", Description = "to send instant reminder",
          UniqueName = "ellano_reminders_sendinstantreminder", MethodName = "sendinstantreminder", ModuleName = "platform",
          PackageName = "ellano")]
        public async Task<ActionResponse> SendInstantReminderAsync(ActionRequest request, Requests.InstantReminder obj)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                try
                {
                    // Enum.Parse on the integer's text accepts any numeric value, so this step
                    // works as a cast to InstantReminderStatus.
                    InstantReminderStatus ReminderStatus = (InstantReminderStatus)Enum.Parse(typeof(InstantReminderStatus), obj.ReminderStatus.ToString());
                    await UpadateInstantReminderStatusAsync(request, obj);
                    // The status is committed before the run starts, so the new request the run
                    // uses, which carries only the caller's identity, can see the Active stage.
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    // An Active reminder is sent to its report's recipients in the background.
                    if (ReminderStatus == InstantReminderStatus.Active)
                    {
                        // ExecuteInstantRemindersAsync processes every due Active reminder, not
                        // only obj, so other due reminders are sent in the same run.
                        var arequest = new ActionRequest() { Identity = request.Identity };
                        await DependencyConfig.Resolve<IReminderManager>().RunEllanoTaskAsync(arequest, "Send Instant Reminder", () => ExecuteInstantRemindersAsync(arequest), false, obj.InstalledAppId);
                    }
                    return ActionResponse.CreateSuccessResponse("Sucessfully Updated");
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("501", ex.Message);
                }
            }
        }
        #endregion "Schedularr"

        #region"Export- Import"
        #region "Export"



        /// <summary>
        /// Exports one reminder wrapped in the same Reminder container that bulk export uses, so
        /// both kinds of file go through the same import path.
        /// </summary>
        [SelectMethod(ApiName = "Export Instant reminders", AppName = "instantreminders", Description = "Export Single InstantReminder",
       UniqueName = "ellano_reminders_exportsingleinstantreminder", MethodName = "ExportInstantReminder", ModuleName = "platform",
       PackageName = "ellano", ParamName1 = "InstantReminderId")]
        public async Task<SelectResponse> ExportInstantReminderAsync(SelectRequest request, long Instantreminderid)
        {
            Ellano.Platform.Reminders.Providers.Reminder instantreminders = new Ellano.Platform.Reminders.Providers.Reminder();
            instantreminders.InstantReminders = new List<Ellano.Platform.Reminders.Providers.InstantReminder>();
            SelectResponse<Ellano.Platform.Reminders.Providers.InstantReminder> data = await ExportSingleInstantReminderAsync(request, Instantreminderid);
            if (data.Result != null)
                instantreminders.InstantReminders.Add(data.Result);

            // XmlSerializer writing to a StringWriter declares encoding utf-16, because a string
            // writer reports UTF-16; the replace below removes that attribute. Loading the text
            // into XmlDocument with its default PreserveWhitespace of false drops the indentation,
            // and InnerXml returns the declaration and markup as one compact string.
            var xmlData = "";
            using (StringWriter stringWriter = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Ellano.Platform.Reminders.Providers.Reminder));
                serializer.Serialize(stringWriter, instantreminders);
                xmlData = stringWriter.ToString();
            }
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlData);
            return new SelectResponse()
            {
                Result = xml.InnerXml
            };
        }


        /// <summary>
        /// Exports the reminders that GetInstantRemindersAsync returns for the Active status value,
        /// which matches the ReminderStatus column and keeps only those already due, rather than
        /// every stored reminder.
        /// </summary>
        [SelectMethod(ApiName = "Export All Instant reminders", AppName = "instantreminders", Description = "Export All InstantReminder",
       UniqueName = "ellano_reminders_exportallinstantreminder", MethodName = "ExportAllnstantReminders", ModuleName = "platform",
       PackageName = "ellano")]
        public async Task<SelectResponse> ExportAllnstantRemindersAsync(SelectRequest srequest)
        {
            Ellano.Platform.Reminders.Providers.Reminder instantreminders = new Ellano.Platform.Reminders.Providers.Reminder();
            instantreminders.InstantReminders = new List<Ellano.Platform.Reminders.Providers.InstantReminder>();
            List<Ellano.Platform.Reminders.Providers.InstantReminder> instantlist = new List<Ellano.Platform.Reminders.Providers.InstantReminder>();
            SelectResponse<List<Ellano.Platform.Reminders.Infos.InstantReminder>> instantreminderinfo = await GetInstantRemindersAsync(srequest, (int)InstantReminderStatus.Active);
            if (instantreminderinfo.Result.Count > 0)
            {
                foreach (var reminder in instantreminderinfo.Result)
                {
                    SelectResponse<Ellano.Platform.Reminders.Providers.InstantReminder> data = await ExportSingleInstantReminderAsync(srequest, reminder.InstantReminderId);
                    if (data.Result != null)
                        instantreminders.InstantReminders.Add(data.Result);
                }

            }
            var xmlData = "";
            using (StringWriter stringWriter = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Ellano.Platform.Reminders.Providers.Reminder));
                serializer.Serialize(stringWriter, instantreminders);
                xmlData = stringWriter.ToString();
            }
            // Same encoding removal and compaction as in the single export.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlData);
            return new SelectResponse()
            {
                Result = xml.InnerXml
            };
        }

        /// <summary>
        /// Builds the portable form of one reminder: local ids become the report's UniqueId, the
        /// action's SystemName and each filter report's UniqueId, the status is reset to Draft and
        /// RefGuid is kept. When the id is not found it returns a blank object rather than a null
        /// Result.
        /// </summary>
        public async Task<SelectResponse<Ellano.Platform.Reminders.Providers.InstantReminder>> ExportSingleInstantReminderAsync(SelectRequest selectRequest, long Instantreminderid)
        {
            Ellano.Platform.Reminders.Providers.Reminder instantreminderdata = new Ellano.Platform.Reminders.Providers.Reminder();
            Ellano.Platform.Reminders.Providers.InstantReminder instantreminderinfo = new Ellano.Platform.Reminders.Providers.InstantReminder();
            List<Ellano.Platform.Reminders.Providers.ReminderFilter> reminderfilter = new List<Ellano.Platform.Reminders.Providers.ReminderFilter>();
            var _reportManager = DependencyConfig.Resolve<IReportManager>();
            var _ruleManager = DependencyConfig.Resolve<IRuleManager>();

            SelectResponse<Ellano.Platform.Reminders.Infos.InstantReminder> instantreminders = await GetInstantReminderAsync(selectRequest, Instantreminderid);
            if (instantreminders.Result != null)
            {
                SelectResponse<Ellano.Platform.Analytics.Infos.Report> reportinfo = await _reportManager.GetReportAsync(selectRequest, instantreminders.Result.ReportId);
                if (reportinfo.Result != null)
                {
                    instantreminderinfo.ReportUniqueId = reportinfo.Result.UniqueId;
                }
                SelectResponse<Ellano.Platform.Automation.Infos.Action> actioninfo = await _ruleManager.GetActionAsync(selectRequest, instantreminders.Result.ActionId);
                if (actioninfo.Result != null)
                {
                    // The action travels by SystemName, which import resolves back with
                    // _GetActionAsync.
                    instantreminderinfo.ActionUniqueId = actioninfo.Result.SystemName;
                }
                SelectResponse<List<Ellano.Platform.Reminders.Infos.ReminderFilter>> reminderfilterinfo = await GetReminderFiltersAsync(selectRequest, instantreminders.Result.InstantReminderId);

                if (reminderfilterinfo.Result.Count > 0)
                {
                    foreach (var reminderfil in reminderfilterinfo.Result)
                    {
                        // Each filter records the UniqueId of its own report, looked up from the
                        // filter's ReportId rather than the reminder's.
                        SelectResponse<Ellano.Platform.Analytics.Infos.Report> filterreport = await _reportManager.GetReportAsync(selectRequest, reminderfil.ReportId);
                        reminderfilter.Add(new Ellano.Platform.Reminders.Providers.ReminderFilter
                        {
                            ColumnName = reminderfil.ColumnName,
                            ColumnValues = reminderfil.ColumnValues,
                            FilterReportUniqueId = filterreport.Result.UniqueId
                        });
                    }
                }

                if (!string.IsNullOrEmpty(instantreminders.Result.String2) && !string.IsNullOrEmpty(instantreminders.Result.String1))
                {
                    if (actioninfo.Result.ActionName == "Send Email")
                    {
                    }
                    else if (actioninfo.Result.ActionName == "Send Sms")
                    {
                    }
                }
                // Exported reminders always arrive as Draft whatever their source status, so
                // nothing is sent in the target until its status is changed.
                instantreminderinfo.ReminderStatus = (int)InstantReminderStatus.Draft;
                instantreminderinfo.Body = instantreminders.Result.Body;
                instantreminderinfo.IsScheduled = instantreminders.Result.IsScheduled;
                instantreminderinfo.ExecutionDate = instantreminders.Result.ExecutionDate;

                instantreminderinfo.IsDuplicate = instantreminders.Result.IsDuplicate;
                instantreminderinfo.Subject = instantreminders.Result.Subject;
                instantreminderinfo.Users = instantreminders.Result.Users;
                // RefGuid is the value that import and SendInstantReminderToAllTenantsAsync match
                // on.
                instantreminderinfo.RefGuid = instantreminders.Result.RefGuid;
            }

            return new SelectResponse<Ellano.Platform.Reminders.Providers.InstantReminder>() { Result = instantreminderinfo };
        }
        #endregion "Export"

        #region "Import"
        /// <summary>
        /// Reads a Reminder XML file and imports it into every tenant except the caller's, using a
        /// generated admin identity for each tenant.
        /// </summary>
        [ActionMethod(ApiName = "Import Instant reminders To All", AppName = "instantreminders", Description = "Import To All Tenants",
       UniqueName = "ellano_reminders_Importtoalltenants", MethodName = "ImportToAllTenants", ModuleName = "platform",
       PackageName = "ellano")]
        public async Task<ActionResponse> ImportToAllTenantsAsync(ActionRequest arequest, File filePath)
        {
            List<ExpandoObject> expobj = new List<ExpandoObject>();
            var filehelper = DependencyConfig.Resolve<IFileHelper>();
            var objList = new Ellano.Platform.Reminders.Providers.Reminder();
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            using (var sr = await filehelper.GetStreamReaderAsync(filePath.FullName))
            {
                // An empty stream returns error code 1 before any tenant is touched; malformed XML
                // throws out of Deserialize, outside the per-tenant error handling.
                if (sr.BaseStream.Length > 0)
                    objList = (Ellano.Platform.Reminders.Providers.Reminder)serializer.Deserialize(sr);
                else
                    return ActionResponse.CreateErrorResponse("1", "Please try again");
            }

            ActionRequest actionrequest = arequest;
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            IUserManager _usermanager = DependencyConfig.Resolve<IUserManager>();
            var _commonmanager = DependencyConfig.Resolve<ICommonManager>();
           

            // IsCommonRequest is on only for the tenant list query and is turned back off before
            // srequest is used for per-tenant work.
            srequest.IsCommonRequest = true;
            SelectResponse<List<Ellano.Platform.Common.Infos.Tenant>> tenants = await _commonmanager.GetTenantsAsync(srequest);
            srequest.IsCommonRequest = false;
            if (tenants.Result != null && tenants.Result.Count > 0)
            {
                foreach (var tenantid in tenants.Result)
                {
                    // Failures are caught per tenant and recorded with Error, TenantId and
                    // TenantName, so one tenant's error does not stop the rest.
                    try
                    {
                        if (tenantid.TenantId == arequest.Identity.TenantId)
                        {
                            continue;
                        }
                        //Generate Admin Auth for the particular tenant
                        srequest.Identity = await _usermanager.GenerateAdminAuthenticationAsync(tenantid.TenantId);

                        // A new ActionRequest carrying only that tenant's identity is used, so the
                        // import runs as that tenant rather than on the caller's request or
                        // transaction.
                        await ImportInstantRemindersAsync(new ActionRequest() { Identity = srequest.Identity }, objList);
                    }
                    catch (Exception ex)
                    {
                        dynamic data = new ExpandoObject();
                        data.Error = ex.Message;
                        data.TenantId = tenantid.TenantId;
                        data.TenantName = tenantid.TenantName;
                        expobj.Add(data);
                    }
                }
            }
            // Any recorded tenant failure makes the whole call return 500, even when other tenants
            // were imported.
            if (expobj.Count > 0)
            {
                return ActionResponse.CreateErrorResponse("500", "Failed To Import", expobj as IEnumerable<string>);
            }
            else
            {
                return ActionResponse.CreateSuccessResponse("200", "SuccessFully Imported");
            }
        }

        [ActionMethod(ApiName = "Import Instant  single reminder", AppName = "instantreminders", Description = "Import To singletenant",
       UniqueName = "ellano_reminders_Importtosingletenant", MethodName = "ImportInSigleTenant", ModuleName = "platform",
       PackageName = "ellano")]
        public async Task<ActionResponse> ImportInSigleTenantAsync(ActionRequest arequest, File filePath)
        {
            // Imports the file into the caller's own tenant. Any exception, from deserialization
            // or from the save loop, is caught and returned as a 500 that carries its message.
            List<string> errors = new List<string>();
            try
            {
                var filehelper = DependencyConfig.Resolve<IFileHelper>();
                var objList = new Ellano.Platform.Reminders.Providers.Reminder();
                XmlSerializer serializer = new XmlSerializer(objList.GetType());
                using (var sr = await filehelper.GetStreamReaderAsync(filePath.FullName))
                {
                    if (sr.BaseStream.Length > 0)
                        objList = (Ellano.Platform.Reminders.Providers.Reminder)serializer.Deserialize(sr);
                    else
                        return ActionResponse.CreateErrorResponse("1", "Please try again");
                }
                await ImportInstantRemindersAsync(arequest, objList);
                return (ActionResponse.CreateSuccessResponse("200", "SucessFully Imported"));
            }
            catch (Exception ex)
            {
                errors.Add(ex.Message);
                return ActionResponse.CreateErrorResponse("500", "Failed To Import", errors);
            }
        }
        /// <summary>
        /// Turns each portable reminder back into a save request for the current tenant. It matches
        /// an existing reminder by RefGuid so that one is updated rather than a new one inserted,
        /// maps the action's SystemName and the report UniqueIds to local ids, and saves the result
        /// through SaveInstantReminderAsync as Draft.
        /// </summary>
        public async Task ImportInstantRemindersAsync(ActionRequest arequest, Ellano.Platform.Reminders.Providers.Reminder reminders)
        {
            var _reportManager = DependencyConfig.Resolve<IReportManager>();
            var _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            SelectRequest srequest = SelectRequest.FromRequest(arequest);

            if (reminders.InstantReminders.Count > 0)
            {
                foreach (var reminder in reminders.InstantReminders)
                {
                    // DefaultReminderReport is set to a new object because
                    // SaveInstantReminderAsync reads its IsDefault.
                    Requests.InstantReminder reqobj = new Requests.InstantReminder() { DefaultReminderReport = new Requests.DefaultReminderReport() };

                    SelectResponse<Ellano.Platform.Reminders.Infos.InstantReminder> instantreminderinfo = await GetInstantReminderByRefGuidAsync(srequest, reminder.RefGuid);
                    if (instantreminderinfo.Result != null)
                    {
                        // Without a match InstantReminderId stays 0, and the save creates a new
                        // reminder.
                        reqobj.InstantReminderId = instantreminderinfo.Result.InstantReminderId;
                    }
                    List<Requests.ReminderFilter> reminderlist = new List<Requests.ReminderFilter>();
                    // If the action or the report does not resolve in this tenant, that id stays 0
                    // and the save still runs.
                    SelectResponse<Action> actioninfo = await _ruleManager._GetActionAsync(srequest, reminder.ActionUniqueId);
                    if (actioninfo.Result != null)
                    {
                        reqobj.ActionId = actioninfo.Result.ActionId;
                        if (!string.IsNullOrEmpty(reminder.String1) && !string.IsNullOrEmpty(reminder.String2))
                        {
                            if (actioninfo.Result.ActionName == "Send Email")
                            {
                            }

                            else if (actioninfo.Result.ActionName == "Send Sms")
                            {
                            }

                        }
                    }
                    SelectResponse<Ellano.Platform.Analytics.Infos.Report> reportinfo = await _reportManager.GetReportAsync(srequest, reminder.ReportUniqueId);
                    if (reportinfo.Result != null)
                    {
                        reqobj.ReportId = reportinfo.Result.ReportId;
                    }



                    reqobj.Users = reminder.Users;
                    reqobj.String3 = reminder.String3;
                    reqobj.Subject = reminder.Subject;
                    reqobj.Body = reminder.Body;
                    reqobj.IsDuplicate = reminder.IsDuplicate;
                    reqobj.IsScheduled = reminder.IsScheduled;
                    reqobj.ReminderStatus = (int)InstantReminderStatus.Draft;

                    reqobj.ExecutionDate = reminder.ExecutionDate;
                    reqobj.RefGuid = reminder.RefGuid;
                    // Filters whose report UniqueId does not resolve in this tenant are skipped,
                    // and the rest get the local ReportId; the save fills in InstantReminderId.
                    foreach (var reminderfilter in reminder.ReminderFilters)
                    {

                        SelectResponse<Ellano.Platform.Analytics.Infos.Report> reportfilter = await _reportManager.GetReportAsync(srequest, reminderfilter.FilterReportUniqueId);
                        if (reportfilter.Result != null)
                        {
                            var remindfilter = new Requests.ReminderFilter();
                            remindfilter.ReportId = reportfilter.Result.ReportId;
                            remindfilter.ColumnName = reminderfilter.ColumnName;
                            remindfilter.ColumnValues = reminderfilter.ColumnValues;
                            reminderlist.Add(remindfilter);
                        }
                    }
                    reqobj.ReminderFilters = reminderlist;

                    // The save response is not inspected, so a failed reminder neither stops the
                    // loop nor reaches the caller.
                    await SaveInstantReminderAsync(arequest, reqobj);
                }
            }
        }
        #endregion "Import"
        #endregion

        #region "InstantReminder status change"
        [ActionMethod(ApiName = "change reminder status to all tennats", AppName = "instantreminders", Description = "change reminder status",
       UniqueName = "ellano_reminders_changereminderstatustoalltenants", MethodName = "SendInstantReminderToAllTenants", ModuleName = "platform",
       PackageName = "ellano", ParamName1 = "RefGuid")]
        //Added for to change the status scheuled to active for all tenants.
        public async Task<ActionResponse> SendInstantReminderToAllTenantsAsync(ActionRequest arequest, string RefGuid)
        {
            // For each tenant other than the caller's, finds the reminder with the given RefGuid
            // under that tenant's admin identity and sends it as Active through
            // SendInstantReminderAsync, which also starts that tenant's send run. Failures caught
            // here are collected per tenant with Error, TenantId and TenantName.
            List<ExpandoObject> errors = new List<ExpandoObject>();
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            ICommonManager _commonmanager = DependencyConfig.Resolve<ICommonManager>();
            IUserManager _usermanager = DependencyConfig.Resolve<IUserManager>();
            // IsCommonRequest is on only while the tenant list is read, then turned off before the
            // per-tenant lookups.
            srequest.IsCommonRequest = true;
            SelectResponse<List<Tenant>> tenantsinfo = await _commonmanager.GetTenantsAsync(srequest);
            srequest.IsCommonRequest = false;
            if (tenantsinfo.Result != null && tenantsinfo.Result.Count > 0)
            {
                foreach (var tenants in tenantsinfo.Result)
                {
                    try
                    {
                        if (arequest.Identity.TenantId == tenants.TenantId)
                        {
                            continue;
                        }

                        // The same srequest is reused, with its Identity replaced for each tenant
                        // before the RefGuid lookup.
                        srequest.Identity = await _usermanager.GenerateAdminAuthenticationAsync(tenants.TenantId);
                        SelectResponse<InstantReminder> instantreminderinfo = await GetInstantReminderByRefGuidAsync(srequest, RefGuid);

                        if (instantreminderinfo.Result != null)
                        {
                            // The request carries only the matched id and the Active status.
                            var req = new Requests.InstantReminder()
                            {
                                InstantReminderId = instantreminderinfo.Result.InstantReminderId,
                                ReminderStatus = (int)InstantReminderStatus.Active
                            };

                            // SendInstantReminderAsync catches its own exceptions and returns an
                            // error response, which is not inspected here, so those failures are
                            // not added to errors.
                            await SendInstantReminderAsync(new ActionRequest() { Identity = srequest.Identity }, req);
                        }
                    }
                    catch (Exception ex)
                    {
                        dynamic data = new ExpandoObject();
                        data.Error = ex.Message;
                        data.TenantId = tenants.TenantId;
                        data.TenantName = tenants.TenantName;
                        errors.Add(data);

                    }
                }
            }
            // Any caught tenant failure makes the whole result 500, even when other tenants were
            // updated.
            if (errors.Count > 0)
            {
                return ActionResponse.CreateErrorResponse("500", "Failed To Update Status", errors as IEnumerable<string>);
            }
            else
            {
                return ActionResponse.CreateSuccessResponse("200", "SuccessFully Status Updated");
            }
        }

        #endregion "InstantReminder status change"
    }
}
