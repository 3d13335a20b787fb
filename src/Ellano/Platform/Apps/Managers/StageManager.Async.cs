/*
 * Manages workflow stages of installed apps and the data tied to them: stage statuses, stage
 * reasons, role permissions, default-role settings, and the history rows written when a record
 * moves between stages. Every read method follows one pattern. It takes the caller's current
 * filter from the SelectRequest, ANDs extra equality conditions onto it, writes it back, and runs
 * GetListAsync or GetSingleAsync. Most write methods open a RequestTransaction and commit or roll
 * back only when StartedLocal is true, which lets them call one another. For example,
 * SaveStageAsync calls SaveStageReasonAsync, and ChangeStageAsync calls SaveStageChangeAsync.
 * Saving a stage also keeps a system-generated filter, linked by the stage's VersionGuid, in step
 * with the stage. Changing a record's stage runs hooks, updates the doc type table, saves history
 * and writes an audit entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Text.Json;
using System.Dynamic;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.AppKeys.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Core.Helpers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Managers;
using Ellano.Security.Principal;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Stage = Ellano.Platform.Apps.Infos.Stage;
using StageReason = Ellano.Platform.Apps.Infos.StageReason;
using StageStatus = Ellano.Platform.Apps.Infos.StageStatus;
using StageRole = Ellano.Platform.Apps.Infos.StageRole;
using DefaultStageRole = Ellano.Platform.Apps.Infos.DefaultStageRole;
using Filter = Ellano.Platform.Analytics.Infos.Filter;
using AppConfiguration = Ellano.Platform.Apps.Infos.AppConfiguration;
using FormRole = Ellano.Platform.Forms.Infos.FormRole;
using InstalledApp = Ellano.Platform.Apps.Infos.InstalledApp;
using AuditProcess = Ellano.Platform.Data.AuditProcess;
using DocPropertyActionProvider = Ellano.Platform.Forms.Infos.DocPropertyActionProvider;

namespace Ellano.Platform.Apps.Managers
{
    /// <summary>
    /// Public methods that carry SelectMethod or ActionMethod attributes are the exposed
    /// operations; each attribute lists an API name, a unique name and the names of the extra
    /// parameters that follow the request argument.
    /// </summary>
    internal class StageManager : BaseManager_Ext, IStageManager, IManager
    {
        /// <summary>
        /// The collaborators are public readonly fields, assigned only in the parameterless
        /// constructor below. IAppManager is not among them: the methods that need it resolve it
        /// per call.
        /// </summary>
        public readonly IAppKeyManager _appkeyManager = null;
        public readonly IFormManager _formManager = null;
        public readonly IFilterManager _filterManager = null;
        public readonly IAuditManager _auditManager = null;
        public readonly IRuleManager _ruleManager = null;
        public readonly IReflectionHelper _reflectionHelper = null;
        public readonly IDocTypeManager _doctypeManager = null;

        /// <summary>
        /// Resolves every collaborator through DependencyConfig, so the class needs no constructor
        /// arguments.
        /// </summary>
        public StageManager()
        {
            _appkeyManager = DependencyConfig.Resolve<IAppKeyManager>();
            _formManager = DependencyConfig.Resolve<IFormManager>();
            _filterManager = DependencyConfig.Resolve<IFilterManager>();
            _auditManager = DependencyConfig.Resolve<IAuditManager>();
            _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            _doctypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            _reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
        }

        [SelectMethod(ApiName = "Get Stages", AppName ="platform", Description = "Get Stages By InstalledAppId", UniqueName = "ellano_platform_apps_getstages_get", MethodName = "getstages", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid")]
        public async Task<SelectResponse<List<Stage>>> GetStagesAsync(SelectRequest request, long installedappid)
        {
            // request.Filter() returns whatever expression the caller already set. The
            // installed-app condition is ANDed onto it and stored back, so caller filters still
            // apply and are only narrowed. Because the same request object is changed, reusing it
            // in a later query carries this condition along.
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), installedappid);
            request.Filter(exp);
            return await GetListAsync<Stage>(request);
        }

        /// <summary>
        /// Adds an IsDefault match to the installed-app filter. With isdefault true this returns
        /// the app's default stages, which SaveStageAsync tries to keep to one.
        /// </summary>
        public async Task<SelectResponse<List<Stage>>> GetStagesAsync(SelectRequest request, long installedappid, bool isdefault)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), installedappid);
            exp &= Exp.Eq(Stage.Property.IsDefault.ToString(), isdefault);
            request.Filter(exp);
            return await GetListAsync<Stage>(request);
        }

        /// <summary>
        /// This is the single-row form of the query above. SaveStageAsync uses it to find the stage
        /// that must lose its default flag when another stage becomes the default.
        /// </summary>
        public async Task<SelectResponse<Stage>> GetDefaultStageAsync(SelectRequest request, long installedappid, bool isdefault)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), installedappid);
            exp &= Exp.Eq(Stage.Property.IsDefault.ToString(), isdefault);
            request.Filter(exp);
            return await GetSingleAsync<Stage>(request);
        }

        /// <summary>
        /// Filters by stage status id instead of default flag, within one installed app.
        /// </summary>
        public async Task<SelectResponse<List<Stage>>> GetStagesAsync(SelectRequest request, long InstalledAppId, long StatusId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Exp.Eq(Stage.Property.StageStatusId.ToString(), StatusId);
            request.Filter(exp);
            return await GetListAsync<Stage>(request);
        }
        /// <summary>
        /// Passes the caller's request straight through, with no extra condition, to list
        /// StageColor rows.
        /// </summary>
        public async Task<SelectResponse<List<StageColor>>> GetStageColor(SelectRequest request)
        {
            return await GetListAsync<StageColor>(request);
        }
        public async Task<SelectResponse<List<Stage>>> GetStagesAsync(SelectRequest request)
        {
            return await GetListAsync<Stage>(request);
        }
        /// <summary>
        /// Matches on the stage's RefStatusId column, not on StageStatusId. The same reference
        /// status can therefore cover stages whose status rows differ.
        /// </summary>
        public async Task<SelectResponse<List<Stage>>> GetStagesByRefStatusIdAsync(SelectRequest request, long Installedappid, int Refstatusid)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), Installedappid);
            exp &= Exp.Eq(Stage.Property.RefStatusId.ToString(), Refstatusid);
            request.Filter(exp);
            return await GetListAsync<Stage>(request);
        }

		/// <summary>
		/// Creates or updates a stage from a request that names its status by app key unique id and
		/// reference status, not by status id. The status is fetched or created first. If a stage
		/// with the same installed app, status id and name already exists, its id is reused, so
		/// repeating the call updates that stage instead of adding a second one. The actual write
		/// goes through SaveStageAsync, including its validation, index and filter handling.
		/// </summary>
		public async Task<ActionResponse<Stage>> CreateStageAsync(ActionRequest request, CreateStage obj)
		{
			SelectRequest rrequest = SelectRequest.FromRequest(request);
			// When RefStatusName is null or empty, the stage name becomes the status name, but
			// only if the status has to be created. An existing status for that app key and
			// RefStatusId is returned as it is.
			SelectResponse<StageStatus> stageStatusInfo =  await GetOrCreateStageStatusAsync(request,obj.AppkeyUniqueId,obj.RefStatusId,obj.IsSystemGenerated,string.IsNullOrEmpty(obj.RefStatusName)?obj.StageName:obj.RefStatusName);
			Ellano.Platform.Apps.Requests.Stage stageRequest = new Ellano.Platform.Apps.Requests.Stage()
			{ ColorCode = obj.ColorCode, Description = obj.Description,InstalledAppId =obj.InstalledAppId, RemoteId = obj.RemoteId, ChangeAll = obj.ChangeAll, ViewAll = obj.ViewAll, ShortCode = obj.ShortCode, StageIndex = obj.StageIndex, StageName = obj.StageName, StageStatusId = stageStatusInfo.Result.StageStatusId, StageId = obj.StageId, IsDefault = obj.IsDefault, IsBackward = obj.IsBackward, IsForward = obj.IsForward, ReasonMandatory = obj.ReasonMandatory, ReportId = obj.ReportId, OverDue = obj.OverDue, FormId = obj.FormId, SuccessPercentage = obj.SuccessPercentage};

			// The status id from the step above is part of the lookup key. The same stage name
			// under a different status is therefore treated as a new stage.
			SelectResponse<Stage> stageinfo = await GetStageAsync(rrequest, obj.InstalledAppId, stageStatusInfo.Result.StageStatusId, obj.StageName);
			if (stageinfo.Result != null)
			{
				stageRequest.StageId = stageinfo.Result.StageId;
			}
			return await SaveStageAsync(request, stageRequest);
		}

        [SelectMethod(ApiName = "Get Color Codes", AppName = "platform", Description = "To Get Colors ", UniqueName = "ellano_platform_apps_getcolors", MethodName = "getcolors", ModuleName = "apps", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Core.Helpers.AutoComplete.Option>>> ColorAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            try
            {
                Exp exp = srequest.Filter();
                // A term of "undefined" is treated like no term, so the filter then lists all
                // colors.
                if (!string.IsNullOrEmpty(term) && term != "undefined")
                {
                    exp &= Exp.Like(StageColor.Property.ColorName.ToString(), term);
                    srequest.Filter(exp);
                }
                List<Core.Helpers.AutoComplete.Option> options = new List<Core.Helpers.AutoComplete.Option>();
                var data = await GetListAsync<StageColor>(srequest);

                // When nothing matches, a single placeholder option with value "0" is returned, so
                // TotalRecords is 1 rather than 0.
                if (data.Result.Count > 0)
                    options = data.Result.Select(obj => new Core.Helpers.AutoComplete.Option(obj.ColorName, obj.ColorCode.ToString())).ToList();
                else
                    options.Add(new Core.Helpers.AutoComplete.Option("No Data found", "0"));
                return  new SelectResponse<List<Core.Helpers.AutoComplete.Option>>() { Result = options, TotalRecords = options.Count};
            }
            catch (Exception ex)
            {
                // Any exception, including from the query, produces null instead of an error
                // response. Callers must therefore allow for a null result.
                return null;
            }
        }
        [SelectMethod(ApiName = "Get Stage Status", AppName = "platform", Description = "To Get StageStatus ", UniqueName = "ellano_platform_apps_autocompletestagestatus", MethodName = "stagestatusautocomplete", ModuleName = "apps", PackageName = "ellano", ParamName1 = "appkeyid", ParamName2 = "term", ParamName3 = "authtoken")]
        public async Task<SelectResponse<List<Core.Helpers.AutoComplete.Option>>> StageStatusAutoCompleteAsync(SelectRequest srequest,long appkeyid, string term, string authtoken)
        {

            try
            {
                Exp exp = srequest.Filter();
                // The term condition is stored on srequest before GetStageStatusesAsync adds the
                // app key condition to the same filter.
                if (!string.IsNullOrEmpty(term) && term != "undefined")
                {
                    exp &= Exp.Like(StageStatus.Property.StageStatusName.ToString(), term);
                    srequest.Filter(exp);
                }
                List<Core.Helpers.AutoComplete.Option> options = new List<Core.Helpers.AutoComplete.Option>();
                // GetStageStatusesAsync ANDs AppkeyId = appkeyid onto the filter, so only statuses
                // of that app key are offered.
                var data = await GetStageStatusesAsync(srequest,appkeyid);

                if (data.Result.Count > 0)
                {
                    options = data.Result.Select(obj => new Core.Helpers.AutoComplete.Option(obj.StageStatusName, obj.StageStatusId.ToString())).ToList();
                    // A "Create New" option with value "-2" is appended in both branches. With no
                    // matches the list holds two options, "No Data found" with "0" and "Create
                    // New" with "-2", and TotalRecords is 2.
                    options.Add(new Core.Helpers.AutoComplete.Option("Create New", "-2"));
                }
                else
                {
                    options.Add(new Core.Helpers.AutoComplete.Option("No Data found", "0"));
                    options.Add(new Core.Helpers.AutoComplete.Option("Create New", "-2"));
                }
                return new SelectResponse<List<Core.Helpers.AutoComplete.Option>>() { Result = options, TotalRecords = options.Count };
            }
            catch (Exception ex)
            {
                // As in ColorAutoCompleteAsync, any exception yields null.
                return null;
            }
        }

        /// <summary>
        /// Index 1 is the first stage as numbered by SaveStageAsync and RefreshStageIndexesAsync,
        /// which both start counting at 1. ChangeStageAsync uses this method when the requested
        /// target StageId is 0.
        /// </summary>
        [SelectMethod(ApiName = "Get Stages by installedappid and refstatusid", AppName = "platform", Description = "Get Stages By InstalledAppId and RefStatusId", UniqueName = "ellano_platform_apps_getstagesbyinstalledappandrefstatusid", MethodName = "getstagesbyinstalledappandrefstatusid", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid",ParamName2 = "refstatusid")]
        public async Task<SelectResponse<Stage>> GetFirstStageAsync(SelectRequest request, long InstalledAppId, int refStatusId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Exp.Eq(Stage.Property.RefStatusId.ToString(), refStatusId);
            exp &= Exp.Eq(Stage.Property.StageIndex.ToString(), 1);
            request.Filter(exp);
            return await GetSingleAsync<Stage>(request);
        }


        /// <summary>
        /// This is the main single-stage lookup by id. SaveStageAsync, ChangeStageAsync, the role
        /// methods and others use it to read the stage view, including DocTypeTableName,
        /// DefaultDocTypeId and VersionGuid.
        /// </summary>
        [SelectMethod(ApiName = "Get Stage", AppName = "platform", Description = "Get Stage By StageId", UniqueName = "ellano_platform_apps_getstage", MethodName = "getstage", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stageid")]
        public async Task<SelectResponse<Stage>> GetStageAsync(SelectRequest request, long StageId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.StageId.ToString(), StageId);
            request.Filter(exp);
            return await GetSingleAsync<Stage>(request);
        }

        /// <summary>
        /// Lists stages across all installed apps that use one status. DeleteStageStatusAsync
        /// relies on it to refuse deleting a status that is still in use.
        /// </summary>
        [SelectMethod(ApiName = "Get Stages By StageStatusId", AppName = "platform", Description = "Get Stages By StageStatusId", UniqueName = "ellano_platform_apps_getstagesbystagestatus", MethodName = "getstagesbystagestatusid", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stagestatusid")]
        public async Task<SelectResponse<List<Stage>>> GetstagesbystatusidAsync(SelectRequest request, long stagestatusid)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.StageStatusId.ToString(), stagestatusid);
            request.Filter(exp);
            return await GetListAsync<Stage>(request);
        }

        /// <summary>
        /// Stage names are matched exactly within one installed app. ChangeStageThroughApiAsync
        /// uses this lookup to resolve a stage from its name.
        /// </summary>
        [SelectMethod(ApiName = "Get Stage By StageName", AppName = "platform", Description = "Get Stage By StageName", UniqueName = "ellano_platform_apps_getstagebystagename", MethodName = "getstagebystagename", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid", ParamName2 = "stagename")]
        public async Task<SelectResponse<Stage>> GetStageAsync(SelectRequest request, long InstalledAppId, string StageName)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Exp.Eq(Stage.Property.StageName.ToString(), StageName);
            request.Filter(exp);
            return await GetSingleAsync<Stage>(request);
        }

        /// <summary>
        /// StageStatusName is a column of the stage view, so this finds a stage by its status's
        /// display name within the app.
        /// </summary>
        public async Task<SelectResponse<Stage>> GetStageByStageStatusAsync(SelectRequest request, long InstalledAppId, string StageStatusName)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Exp.Eq(Stage.Property.StageStatusName.ToString(), StageStatusName);
            request.Filter(exp);
            return await GetSingleAsync<Stage>(request);
        }

        /// <summary>
        /// This three-part key (app, status id, name) is how CreateStageAsync decides between
        /// updating an existing stage and creating a new one.
        /// </summary>
        public async Task<SelectResponse<Stage>> GetStageAsync(SelectRequest request, long InstalledAppId, long StageStatusId, string StageName)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Stage.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Exp.Eq(Stage.Property.StageStatusId.ToString(), StageStatusId);
            exp &= Exp.Eq(Stage.Property.StageName.ToString(), StageName);
            request.Filter(exp);
            return await GetSingleAsync<Stage>(request);
        }
		/// <summary>
		/// Saves a stage in several steps: validate, load or create the entity, copy fields, keep a
		/// single default stage, assign StageIndex, save, refresh form JSON for default stages, and
		/// save any reasons. Last, it creates or updates the stage's system-generated filter. Every
		/// early exit rolls back when this call started the transaction, and nothing is written
		/// before those exits.
		/// </summary>
		[ActionMethod(ApiName = "Save Stage", AppName = "platform", Description = "Save Stage", UniqueName = "ellano_navigation_apps_savestage", MethodName = "savestage", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse<Stage>> SaveStageAsync(ActionRequest request, Ellano.Platform.Apps.Requests.Stage obj)
		{
			// Stays a new, unsaved entity when StageId is 0. Otherwise it is replaced by the
			// stored row below.
			StageEntity entity = new StageEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest srequest = SelectRequest.FromRequest(request);
				IAppManager _appmanager = DependencyConfig.Resolve<IAppManager>();

				// Validation runs before any read or write, so a rejected request leaves the
				// database untouched.
				ActionResponse validate = await obj.ValidateAsync(request);
				if (validate.Status == ResponseStatus.Error)
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return new ActionResponse<Stage>() { Code = "1", Message = validate.Message, Status = ResponseStatus.Error };
				}

				// Create Stageentity or Get From Database starts
				if (obj.StageId == 0) entity.__IsNewEntity = true;
				else
				{
					// The loaded entity gets its id and __IsNewEntity set to false, so the save
					// below updates this row instead of inserting a new one.
					entity = await _repository.GetAsync<StageEntity>(srequest, obj.StageId);
					entity.__Id = obj.StageId;
					entity.__IsNewEntity = false;
				}
				// Create Stageentity or Get From Database ends
				entity.StageName = obj.StageName;
				entity.Description = obj.Description;
				entity.ColorCode = obj.ColorCode;
				entity.ShortCode = obj.ShortCode;
				entity.SuccessPercentage = obj.SuccessPercentage;
				// A null WorkFlowId is stored as 0.
				entity.WorkFlowId = obj.WorkFlowId.HasValue ? obj.WorkFlowId : 0;
				entity.ReasonMandatory = obj.ReasonMandatory;
				entity.IsForward = obj.IsForward;
				entity.IsBackward = obj.IsBackward;
				entity.IsDefault = obj.IsDefault;
				entity.FormId = obj.FormId;
				entity.InstalledAppId = obj.InstalledAppId;
				entity.ViewAll = obj.ViewAll;
				entity.ChangeAll = obj.ChangeAll;
                entity.IsConclusive = obj.IsConclusive;
				entity.OverDue = obj.OverDue;

				// RemoteId is overwritten only when one is supplied, so an update without it keeps
				// the stored value.
				if (!string.IsNullOrEmpty(obj.RemoteId))
				{
					entity.remoteid = obj.RemoteId;
				}
				// A StageStatusId of 0 is rejected with code "404" at this point. The default-flag
				// change and every other write come after this check, so nothing has been saved
				// yet.
				if (obj.StageStatusId != 0) entity.StageStatusId = obj.StageStatusId;
				else
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse<Stage>.CreateErrorResponse("404", "Please Select StageStatus ");
				}

				// Update IsDefault for other stages
				if (obj.IsDefault)
				{
					// Before the new default is saved, whichever stage GetDefaultStageAsync
					// returns has IsDefault cleared. If that is the stage being saved, it is set
					// back to true when entity is saved afterwards, because entity was loaded
					// earlier.
					SelectResponse<Stage> defaultStageData = await GetDefaultStageAsync(srequest, obj.InstalledAppId, true);
					if (defaultStageData.Result != null)
					{
						StageEntity defaultStageEntity = await _repository.GetAsync<StageEntity>(srequest, defaultStageData.Result.StageId);
						defaultStageEntity.IsDefault = false;
						await _repository.SaveAsync(request, defaultStageEntity);
					}
				}

				//Stage index Create And Update Starts Here
				if (obj.StageId == 0 && obj.StageIndex == 0)
				{
					SelectResponse<List<Stage>> stageslist = await GetStagesAsync(srequest, obj.InstalledAppId);
					if (stageslist.Result != null && stageslist.Result.Count > 0)
					{
						// Ordering ascending and taking the last element gives the stage with the
						// highest index.
						var sortedlist = stageslist.Result.OrderBy(s => s.StageIndex).Last();
						entity.StageIndex = sortedlist.StageIndex + 1;
					}
					else
					{
						// entity is still a new object here, so its StageIndex is 0 and becomes 1.
						entity.StageIndex = entity.StageIndex + 1;
					}
				}

				if (obj.StageId != 0 && entity.StageIndex == 0)
				{
					entity.StageIndex = entity.StageIndex + 1;
				}
				if(obj.StageId == 0 && obj.StageIndex != 0)
				{
					entity.StageIndex = obj.StageIndex;
				}


				//Stage index Create And Update ends

				// Save Stagenetity and Get Stagenetity from Database starts
				ActionResponse<StageEntity> data = await _repository.SaveAsync(request, entity);
				entity = data.Result;
				// Save Stagenetity and Get Stagenetity from Database ends

				if (obj.IsDefault)
				{
					// For a default stage, each app configuration of type CreateNew or Workflow
					// that is marked Ungrouped has its form's JSON regenerated through
					// UpdateFormJsonsAsync.
					SelectResponse<List<AppConfiguration>> formappconfigurations = await _appmanager.GetFormAppConfigurationAsync(srequest, obj.InstalledAppId);
					if (formappconfigurations.Result != null)
					{
						var appconfigdataa = formappconfigurations.Result.Where(x => (x.AppConfigType == (int)AppConfigurationType.CreateNew || x.AppConfigType == (int)AppConfigurationType.Workflow) && x.Ungrouped == true).ToList();
						foreach (var appconfig in appconfigdataa)
						{
							SelectResponse<FormRole> formroleinfo = await _formManager.GetFormByAppConfigurationAsync(srequest, appconfig.AppConfigurationId);
							// FormId is set only on the in-memory configuration, 0 when no form
							// role is found, and a 0 skips the update.
							appconfig.FormId = formroleinfo.Result != null ? formroleinfo.Result.FormId : 0;

							if (appconfig.FormId != 0)
								await _formManager.UpdateFormJsonsAsync(request, false, true, appconfig.FormId);
						}
					}
				}

				// Each reason is saved with the stage's new or existing id. A StageReasonId of 0
				// inserts a reason, and any other value updates that reason.
				if (obj.StageReason != null && obj.StageReason.Count > 0)
				{
					StageReasonEntity stagereasonentity = new StageReasonEntity();
					foreach (Ellano.Platform.Apps.Requests.StageReason reason in obj.StageReason)
					{
						Ellano.Platform.Apps.Requests.StageReason reasonobj = new Ellano.Platform.Apps.Requests.StageReason() { StageId = entity.__Id, StageReasonId = reason.StageReasonId, Reason = reason.Reason, ReasonType = reason.ReasonType };
						await SaveStageReasonAsync(request, reasonobj);
					}
				}

				// Get Stageinfo from database for Createfilter
				SelectResponse<Stage> stageinfo = await GetStageAsync(srequest, entity.__Id);
				// Get Filterinfo from database for Createfilter
				SelectResponse<Filter> filterInfo = await _filterManager.GetFilterAsync(srequest, stageinfo.Result.VersionGuid);

				// Get InstalledappInfo to Get report
				SelectResponse<InstalledApp> installedappinfo = await _appmanager.GetInstalledAppAsync(srequest, obj.InstalledAppId);
				long installedappreportid = 0;
				// Falls back to 0 when the installed app is not found. That 0 is then used as the
				// filter's report when the request has no ReportId either.
				installedappreportid = installedappinfo.Result == null ? 0 : installedappinfo.Result.ReportId;

				// Create Filter starts HERE
				Ellano.Platform.Analytics.Requests.Filter filterRequest = new Ellano.Platform.Analytics.Requests.Filter()
				{ FilterId = filterInfo.Result == null ? 0 : filterInfo.Result.FilterId, RefGuid = stageinfo.Result.VersionGuid, SystemGenerated = true, DefaultIndex = obj.StageId == 0 ? stageinfo.Result == null ? 0 : stageinfo.Result.StageIndex : filterInfo.Result == null ? 0 : filterInfo.Result.DefaultIndex, FilterName = obj.StageName, ShortCode = obj.ShortCode, IconUrl = "", ReportId = obj.ReportId == 0 ? installedappreportid : obj.ReportId, ViewAll = stageinfo.Result.ViewAll, IsStage = true };

				// A new filter is applied to the installed app's VersionGuid, or "" when the app
				// is not found. An existing filter keeps its own AppliedForGuid.
				if (filterInfo.Result == null)
				{
					filterRequest.AppliedForGuid = installedappinfo.Result == null ? "" : installedappinfo.Result.VersionGuid;
				}
				else
				{
					filterRequest.AppliedForGuid = filterInfo.Result.AppliedForGuid;
				}

				List<FilterOption> filterOptions = new List<FilterOption>();
				// The filter's only condition is stageid equal to this stage's id, which is what
				// ties the filter's results to the stage.
				FilterOption filterOptionReq = new FilterOption() { ExpOptId = (int)Ellano.Data.Enums.ExpOp.Equal, OptionName = "stageid", OptionValue1 = stageinfo.Result.StageId.ToString() };
				filterOptions.Add(filterOptionReq);

				if (filterInfo.Result != null)
				{
					// The existing stageid-Equal option's id is reused, so an update rewrites that
					// option instead of adding a second one.
					SelectResponse<Ellano.Platform.Analytics.Infos.FilterOption> filteroptioninfo = await _filterManager.GetOptionAsync(srequest, filterInfo.Result.FilterId, "stageid", (int)Ellano.Data.Enums.ExpOp.Equal);
					filterOptionReq.FilterOptionId = filteroptioninfo.Result == null ? 0 : filteroptioninfo.Result.FilterOptionId;
				}
				filterRequest.FilterOptions = filterOptions;

				ActionResponse<Filter> result = await _filterManager.SaveFilterAsync(request, filterRequest);
				// Create Filter ends HERE

				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				// The returned stage is the one read before the filter was saved.
				Stage robj = stageinfo.Result;
				return ActionResponse<Stage>.CreateSuccessResponse("Stages updated successfully", robj);
			}
		}

		/// <summary>
		/// Moves the record identified by VersionGuid to another stage. The steps run in this
		/// order: resolve the target stage, load the old stage, check the doc type and the backward
		/// rule, run the changing hooks, update the doc type table row, save a history row and run
		/// the changed hooks, then audit. When OldStageId equals StageId, including both being 0,
		/// nothing is read or written and success is returned.
		/// </summary>
		[ActionMethod(ApiName = "Change Stage", AppName = "platform", Description = "Change Stage", UniqueName = "ellano_navigation_apps_changestage", MethodName = "changestage", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> ChangeStageAsync(ActionRequest request, ChangeStage obj)
		{
			// VersionGuid selects the row to update, so it is checked before anything else. The
			// string form of Guid.Empty is rejected as well.
			if (string.IsNullOrEmpty(obj.VersionGuid) || obj.VersionGuid == Guid.Empty.ToString())
			{
				return ActionResponse.CreateErrorResponse("Error", "Invalid VersionGuid");
			}
			// status holds the row count from the table update and stays 0 when the stage does not
			// change.
			int status = 0;

			//We didn't change the Stage, the old and new stage are same.
			if (obj.OldStageId != obj.StageId)
			{
				using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
				{
					SelectRequest selectRequest = SelectRequest.FromRequest(request);
					SelectResponse<Stage> stageinfo = new SelectResponse<Stage>();
					if (obj.StageId != 0)
					{
						stageinfo = await GetStageAsync(selectRequest, obj.StageId);
					}
					else
					{
						// With no explicit target, the app's stage at index 1 for the given
						// reference status is used.
						stageinfo = await GetFirstStageAsync(selectRequest, obj.InstalledAppId, obj.RefStatusId);
					}

					SelectResponse<Stage> oldstageinfo = await GetStageAsync(selectRequest, obj.OldStageId);
					if (stageinfo.Result == null || oldstageinfo.Result == null)
					{
						if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
						return ActionResponse.CreateErrorResponse("Error", "Invalid Stage");
					}

					// obj.StageId is overwritten with the resolved id, so the hooks, the history
					// row and the response carry a real id even when the request sent 0.
					obj.StageId = stageinfo.Result.StageId;

					// DefaultDocTypeId 0 means the stage has no doc type, so there is no table to
					// update. DocTypeTableName is used later as that table.
					if (stageinfo.Result.DefaultDocTypeId == 0)
					{
						if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
						return ActionResponse.CreateErrorResponse("Error", "Please Select Doctype");

					}
					// Stage cannot be switched backwards with the Backward stage disabled flag. .
					if (!stageinfo.Result.EnableBackwardStage && stageinfo.Result.StageIndex < oldstageinfo.Result.StageIndex)
					{
						if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
						return ActionResponse.CreateErrorResponse("Error", "Backward Stage Change has been disabled for this app.");
					}
					// The 1 passed here and the 2 passed further down select the hook phase in
					// ExecuteActionProviderAsync, where the number is compared with
					// ChangeStageType.
					ActionResponse actionproviderresult = await ExecuteActionProviderAsync(request, obj, 1);
					if (actionproviderresult != null && actionproviderresult.Status == ResponseStatus.Error)
					{
						if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
						// The provider's message is passed on with an empty code.
						return ActionResponse.CreateErrorResponse("", actionproviderresult.Message);
					}
					// When the changing hooks report Success, the transaction is committed and the
					// method returns here. The stageid column is not written, no history row is
					// saved, no changed hooks run and no audit entry is made. No answer (null), or
					// one neither Error nor Success, falls through to the record update below.
					if (actionproviderresult != null && actionproviderresult.Status == ResponseStatus.Success)
					{
						if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
						return ActionResponse.CreateSuccessResponse("Stage changed successfully.", obj);
					}
					// The stage id, timestamps, reason id and description are written in one
					// UPDATE. The returned value is the number of affected rows.
					status = await ChangeStageByVersionIdAsync(request, obj, stageinfo.Result.DocTypeTableName);
					// Update the Stage to the Version record
					if (status == 1)
					{
						ChangeStage changereason = new ChangeStage { StageId = obj.StageId, StageReasonId = obj.StageReasonId, Description = obj.Description, RefGuid = obj.VersionGuid, InstalledAppId = obj.InstalledAppId, OldStageId = obj.OldStageId };
						//Save Stagechange
						dynamic stagechangeres = await SaveStageChangeAsync(request, changereason);
						if (stagechangeres.Status == ResponseStatus.Error)
						{
							if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
							return ActionResponse.CreateErrorResponse("Error", stagechangeres.Message);
						}
						// The id is kept on obj so that ProcessStageAuditAsync, which saves obj
						// again, updates this same history row. It then adds CommentId instead of
						// inserting a second row. When status was not 1, StageChangeId stays as
						// the request sent it, and the audit step saves a new row.
						obj.StageChangeId = stagechangeres.Result.StageChangeId;
						ActionResponse onchangedresult = await ExecuteActionProviderAsync(request, obj, 2);
						if (onchangedresult != null && onchangedresult.Status == ResponseStatus.Error)
						{
							if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
							return ActionResponse.CreateErrorResponse("", onchangedresult.Message);

						}
					}
					//ProcessStageAuditAsync starts here
					if (stageinfo.Result != null && oldstageinfo.Result != null)
					{
						// The audit runs inside this method's transaction, and the commit happens
						// only after it returns.
						await ProcessStageAuditAsync(request, stageinfo.Result, oldstageinfo.Result, obj);
						if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
					}
					else
					{
						if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
						return ActionResponse.CreateErrorResponse("Failed", "Oldstage or Newstage data should not null");
					}
				}
			}
			return ActionResponse.CreateSuccessResponse("Stage changed successfully.",obj);
		}

		/// <summary>
		/// Writes one audit entry with the old and new stage as JSON. It then saves the stage
		/// history row with the request's CommentId and, in a workflow context, updates the
		/// transaction's audits.
		/// </summary>
		public async Task ProcessStageAuditAsync(ActionRequest request, Stage stageinfo, Stage oldstageinfo, ChangeStage obj)
		{
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest srequest = SelectRequest.FromRequest(request);
				IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
				//Defualt Sync is  Disabled
				int syncStatusId = (int)AuditSyncStatus.Disabled;


				// A missing user id or EllanoId is logged but does not stop the audit.
				if (request.Identity.UserId == 0 || string.IsNullOrEmpty(request.Identity.EllanoId))
				{
					// The logged detail is the doc type table name and request.Identity.Encrypt()
					// joined by a comma, plus the old and new stage names joined by a hyphen.
					await _ruleManager.SaveErrorLogAsync(request, "Error While Stage Change", stageinfo.DocTypeTableName + "," + request.Identity.Encrypt(), oldstageinfo.StageName + "-" + stageinfo.StageName, "", 0);
				}

				//Get Sync is enabled for App or Not
				var appInfo = await appManager.GetInstalledAppAsync(srequest, stageinfo.InstalledAppId);
				if (appInfo != null)
				{
					if (appInfo.Result != null)
					{
						if (appInfo.Result.IsSyncEnabled)
						{
							syncStatusId = (int)AuditSyncStatus.Enabled;
						}
					}
				}


				// Create Audit starts here
				oldstageinfo.StageStatusName = null;
				stageinfo.StageStatusName = null;

				// Only StageId, StageName, InstalledAppId and the record's Refid are copied. The
				// audit JSON therefore compares stage identity and name, and every other Stage
				// property serializes at its default value.
				var oldsinfo = new Stage()
				{ StageId = oldstageinfo.StageId, StageName = oldstageinfo.StageName, InstalledAppId = oldstageinfo.InstalledAppId, _Id = obj.Refid };

				var sinfo = new Stage()
				{ StageId = stageinfo.StageId, StageName = stageinfo.StageName, InstalledAppId = stageinfo.InstalledAppId, _Id = obj.Refid };

				AuditProcess auditobj = new AuditProcess();

				// Default JsonSerializerOptions write property names as declared, with no
				// indentation.
				auditobj.OldEntity = JsonSerializer.Serialize(oldsinfo, new JsonSerializerOptions());
				auditobj.NewEntity = JsonSerializer.Serialize(sinfo, new JsonSerializerOptions());
				auditobj.TableName = stageinfo.DocTypeTableName;
				auditobj.TransactionId = request.TransactionId;
				// The whole request identity is serialized into AuthToken.
				auditobj.AuthToken = JsonSerializer.Serialize(request.Identity, new JsonSerializerOptions());
				auditobj.RefGuId = obj.VersionGuid;
				auditobj.RefId = obj.Refid;
				auditobj.SyncStatusId = syncStatusId;
				await _auditManager.SaveAuditObjectAsync(request, auditobj);
				// Create Audit ends here

				//Save Stagechange
				obj.CommentId = request.CommentId;
				ActionResponse stagechangeres = await SaveStageChangeAsync(request, obj);

				// Update transactionis in Auditobj in workflow
				if (request.Identity.GetWorkFlow() != 0)
				{
					await _auditManager.UpdateTransactionAuditsAsync(request);
				}

				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
			}
		}

		/// <summary>
		/// Changes Stage By VerionId
		/// </summary>
		/// <param name="request"></param>
		/// <param name="changeStage"></param>
		/// <param name="TableName"></param>
		/// <returns></returns>
		protected async Task<int> ChangeStageByVersionIdAsync(ActionRequest request, ChangeStage changeStage, string TableName)
		{
			SelectRequest srequest = SelectRequest.FromRequest(request);

			// One UtcNow value is used for both lastupdateddate and stageupdateddate, so the two
			// columns match exactly.
			DateTime date = DateTime.UtcNow;
			Dictionary<string, Object> stagereasonparameters = new Dictionary<string, Object>();
			stagereasonparameters.Add("stageid", changeStage.StageId);
			stagereasonparameters.Add("lastupdateddate", date);
			stagereasonparameters.Add("lastupdatedby", request.Identity.UserId);
			stagereasonparameters.Add("stageupdateddate", date);
			// stagereasonid and reason are written as given, so a change without a reason stores 0
			// and the request's Description.
			stagereasonparameters.Add("stagereasonid", changeStage.StageReasonId);
			stagereasonparameters.Add("reason", changeStage.Description);

			// TableName comes from the stage's DocTypeTableName and names the table directly in
			// the UPDATE. The row is chosen by its versionguid column.
			Update updatestagereasons = new Update(TableName)
										 .Values(stagereasonparameters)
										 .Where(Exp.Eq("versionguid", changeStage.VersionGuid));

			ActionResponse updatestageresponse = await _repository.ExecuteAsync(request, updatestagereasons);
			// Convert.ToInt32 on a null Result gives 0. ChangeStageAsync reads any value other
			// than 1 as "no single row updated".
			return Convert.ToInt32(updatestageresponse.Result);
		}

		/// <summary>
		/// Loads the doc property action providers for the installed app and creates each one from
		/// its class name through the reflection helper. In the Changing phase, providers whose
		/// ActionType is not OnChange get OnChangingAsync. In the Changed phase, providers whose
		/// ActionType is not OnChanging get OnChangedAsync. A provider of any other type is
		/// therefore called in both phases. The loop stops at the first Error or Success answer.
		/// </summary>
		private async Task<ActionResponse> ExecuteActionProviderAsync(ActionRequest request, ChangeStage obj, int actiontype)
		{
			SelectRequest srequest = SelectRequest.FromRequest(request);
			//ActionProvider Execution
			// null until a provider answers: a new ActionResponse holds Success, which would end the change unwritten.
			ActionResponse actionproviderresult = null;
			//If ActionType Is 2 Then We Call Onchanged Provider
			SelectResponse<List<DocPropertyActionProvider>> docpropactionproviders = await _doctypeManager.DocPropertyActionProvidersAsync(srequest, obj.InstalledAppId);
			if (docpropactionproviders.Result.Count > 0)
			{
				foreach (DocPropertyActionProvider docactionprovider in docpropactionproviders.Result)
				{
					// Providers with no ControllerClass are skipped entirely.
					if (!string.IsNullOrEmpty(docactionprovider.ControllerClass))
					{
						// If the helper returns null, both phase checks fail and the provider is
						// skipped.
						Ellano.Platform.Forms.Providers.IDocPropertyActionProvider provider = _reflectionHelper.Create<Ellano.Platform.Forms.Providers.IDocPropertyActionProvider>(docactionprovider.ControllerClass);
						// OldId and NewId are stage ids. NewId is already the resolved target,
						// even when the original request asked for StageId 0.
						Ellano.Platform.Forms.Providers.DocPropertyActionObj providerObj = new Ellano.Platform.Forms.Providers.DocPropertyActionObj()
						{
							Versionguid = obj.VersionGuid,
							OldId = obj.OldStageId,
							NewId = obj.StageId,
							IsFromTask = obj.IsFromTask
						};
						if (provider != null && actiontype == (int)ChangeStageType.Changing && docactionprovider.ActionType != (int)DocPropertyActionType.OnChange)
						{
							actionproviderresult = await provider.OnChangingAsync(request, providerObj);
						}
						if (provider != null && actiontype == (int)ChangeStageType.Changed && docactionprovider.ActionType != (int)DocPropertyActionType.OnChanging)
						{
							actionproviderresult = await provider.OnChangedAsync(request, providerObj);
						}

						// A provider whose type is filtered out leaves the previous value in
						// place (null, or a status that is neither Error nor Success).
						if (actionproviderresult != null && actionproviderresult.Status == ResponseStatus.Error)
						{
							// The message is wrapped in a new error response with code "Error",
							// and ChangeStageAsync wraps it again with an empty code.
							return ActionResponse.CreateErrorResponse("Error", actionproviderresult.Message.ToString());
						}
						if (actionproviderresult != null && actionproviderresult.Status == ResponseStatus.Success)
						{
							return actionproviderresult;
						}
					}
				}
			}
			//ActionProvider Execution Ends: no provider answered, so the change goes on
			return null;
		}

		/// <summary>
		/// Deletes a stage softly: the row stays, with statusid set to Deleted. The stage's filter,
		/// found by its versionguid, is deleted first. If deleting the filter fails, the
		/// transaction is rolled back and the stage is left as it was. An unknown id returns an
		/// error.
		/// </summary>
		[ActionMethod(ApiName = "Delete Stage", AppName = "platform", Description = "Delete Stage", UniqueName = "ellano_navigation_apps_deletestage", MethodName = "deletestage", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stageid")]
		public async Task<ActionResponse<Stage>> DeleteStageAsync(ActionRequest request, long Id)
		{
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest srequest = SelectRequest.FromRequest(request);
				StageEntity stageEntity = await _repository.GetAsync<StageEntity>(srequest, Id);
				if (stageEntity != null)
				{
					//Delete Filter
					SelectResponse<Filter> filterinfo = await _filterManager.GetFilterAsync(srequest, stageEntity.versionguid);
					// __IsNewEntity false makes the save below an update of the status column, not
					// an insert.
					stageEntity.__IsNewEntity = false;
					stageEntity.statusid = (int)ConstEntity.ConstEntityStatus.Deleted;
					if (filterinfo.Result != null)
					{
						ActionResponse<Filter> filterres = await _filterManager.DeleteFilterAsync(request, filterinfo.Result.FilterId);
						if (filterres.Status == ResponseStatus.Error)
						{
							if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
							return ActionResponse<Stage>.CreateErrorResponse("Error in filter deletion", "Error");
						}
					}
					await _repository.SaveAsync(request, stageEntity);
					if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
					return ActionResponse<Stage>.CreateSuccessResponse("Stage deleted successfully", null);
				}
				if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
				return ActionResponse<Stage>.CreateErrorResponse("Stage Not Existed", "Error");
			}
		}

		/// <summary>
		/// Renumbers stages in the order of a comma-separated id list taken from the "id" member of
		/// the posted object, starting at 1. For "12,7,9,", the trailing comma is trimmed, then 12
		/// gets 1, 7 gets 2 and 9 gets 3. An id that loads nothing uses no number, so "12,99,9"
		/// with 99 missing gives 9 index 2.
		/// </summary>
		[ActionMethod(ApiName = "Update Stage Indexes", AppName = "platform", Description = "Update Stage Indexes", UniqueName = "ellano_navigation_apps_updatestageindexes", MethodName = "updatestageindexes", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> RefreshStageIndexesAsync(ActionRequest request, ExpandoObject obj)
		{
			// ExpandoObject implements IDictionary<string, object>, so posted members can be read
			// by key. A missing "id" key throws KeyNotFoundException.
			IDictionary<string, object> dict = obj;
			string StageIds = dict["id"].ToString();

			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest srequest = SelectRequest.FromRequest(request);

				int index = 0;
				// Only trailing commas are removed. An empty entry in the middle, as in "1,,2",
				// reaches Convert.ToInt64 and throws FormatException.
				StageIds = StageIds.TrimEnd(',');
				string[] newids = StageIds.Split(',');

				foreach (var item in newids)
				{
					long id = Convert.ToInt64(item);
					var stage = await _repository.GetAsync<StageEntity>(srequest, id);
					if (stage != null)
					{
						index = index + 1;
						stage.StageIndex = index;

						await _repository.SaveAsync<StageEntity>(request, stage);
					}
				}

				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				return ActionResponse.CreateSuccessResponse("Stage indexes changed successfully");
			}
		}


		/// <summary>
		/// Changes a record's stage by stage name instead of by id. It runs no hooks, no backward
		/// check and no audit, and opens no transaction itself. Only stageid and the timestamps are
		/// written, so the stored reason columns keep their old values. An unknown stage name, or
		/// an update that matches no row, still returns success.
		/// </summary>
		[ActionMethod(ApiName = "Change Stage Through Api", AppName = "platform", Description = "Change Stage Through Api", UniqueName = "ellano_navigation_apps_changestagethroughapi", MethodName = "changestagethroughapi", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid", ParamName2 = "stagename", ParamName3 = "versionguid", ParamName4 = "oldstageid")]
		public async Task<ActionResponse> ChangeStageThroughApiAsync(ActionRequest request, long InstalledAppId, string StageName, string VersionGuid, long OldStageId)
		{
			if (string.IsNullOrEmpty(VersionGuid) || VersionGuid == Guid.Empty.ToString())
			{
				return ActionResponse.CreateErrorResponse("Error", "Invalid VersionGuid");
			}
			SelectRequest selectRequest = SelectRequest.FromRequest(request);
			SelectResponse<Stage> stageinfo = await GetStageAsync(selectRequest, InstalledAppId, StageName);
			if (stageinfo.Result != null)
			{
				if(stageinfo.Result.DefaultDocTypeId == 0)
                {
					return ActionResponse.CreateErrorResponse("Error","Please select default doctype");
                }
				DateTime date = DateTime.UtcNow;
				Update sql = new Update(stageinfo.Result.DocTypeTableName)
									 .Value("stageid", stageinfo.Result.StageId)
									  .Value("lastupdateddate", date)
									 .Value("lastupdatedby", request.Identity.UserId)
									 .Value("stageupdateddate", date)
									 .Where(Exp.Eq("versionguid", VersionGuid));

				ActionResponse res = await _repository.ExecuteAsync(request, sql);
				// A history row is saved only when exactly one record was updated. It has reason 0
				// and a null description.
				if (Convert.ToInt32(res.Result) == 1)
				{
					ChangeStage changestageobj = new ChangeStage()
					{
						StageId = stageinfo.Result.StageId,
						StageReasonId = 0,
						Description = null,
						RefGuid = VersionGuid,
						InstalledAppId = InstalledAppId,
						OldStageId = OldStageId
					};

					await SaveStageChangeAsync(request, changestageobj);
				}
			}
			return ActionResponse.CreateSuccessResponse("Stage changed successfully");
		}

		/// <summary>
		/// Moves every record in the target stage's doc type table from OldStageId to StageId with
		/// a single UPDATE. Only the stageid column is set, with no history, hooks or audit. The
		/// table is taken from the target stage, so only records in that stage's doc type table are
		/// affected.
		/// </summary>
		[ActionMethod(ApiName = "Bulk Stage Update", AppName = "platform", Description = "Bulk Stage Update", UniqueName = "ellano_navigation_apps_bulkstageupdate", MethodName = "bulkstageupdate", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> BulkStageUpdateAsync(ActionRequest request, ChangeStage obj)
		{
			SelectRequest srequest = SelectRequest.FromRequest(request);
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				string doctypeName = "";
				SelectResponse<Stage> stageInfo = await GetStageAsync(srequest, obj.StageId);
				if (stageInfo.Result.DefaultDocTypeId != 0)
				{
					doctypeName = stageInfo.Result.DocTypeTableName;
				}
				else
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse.CreateErrorResponse("1", "Please select default doctype for app");
				}

				Update stageUpdateQry = new Update(doctypeName)
									  .Value("stageid", obj.StageId)
									  .Where(Exp.Eq("stageid", obj.OldStageId, "oldstage"));

				ActionResponse resp = await _repository.ExecuteAsync(request, stageUpdateQry);
				// Only an Error status counts as failure. An update that matches no rows still
				// commits and returns success.
				if (resp.Status == ResponseStatus.Error)
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse.CreateErrorResponse("1", "Stage updation failed");
				}
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
			}

			return ActionResponse.CreateSuccessResponse("Stage updated successfully ");
		}

		[SelectMethod(ApiName = "Get InstalledApp Stages", AppName = "platform", Description = "To Get InstalledApp Stages", UniqueName = "ellano_navigation_apps_installedapp_stages_autocomplete", MethodName = "installedappstagesautocomplete", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid", ParamName2 = "term", ParamName3 = "authtoken")]
		public async Task<SelectResponse<List<Core.Helpers.AutoComplete.Option>>> GetInstalledAppsStagesAsync(SelectRequest srequest, long installedAppId, string term, string authtoken)
		{
			Exp exp = srequest.Filter();
			// As in the other autocomplete methods, "undefined" counts as no term.
			if (!string.IsNullOrEmpty(term) && term != "undefined")
			{
				exp = srequest.Filter();
				exp &= Exp.Like(Stage.Property.StageName.ToString(), term);
				srequest.Filter(exp);
			}
			exp &= Exp.Eq(InstalledApp.Property.IsSyncEnabled.ToString(), 1);
			srequest.Filter(exp);

			// GetStagesAsync ANDs the installed app id onto the filter built here, term included.
			var data = await GetStagesAsync(srequest, installedAppId);
			List<Core.Helpers.AutoComplete.Option> options = new List<Core.Helpers.AutoComplete.Option>();
			if (data.Result.Count > 0) options = data.Result.Select(obj => new Core.Helpers.AutoComplete.Option(obj.StageName, obj.StageId.ToString())).ToList();
			else options.Add(new Core.Helpers.AutoComplete.Option("No Data found", ""));
			return new SelectResponse<List<Core.Helpers.AutoComplete.Option>>() { Result = options, TotalRecords = options.Count };
		}
		/// <summary>
		/// Sets ViewAll on the stage and mirrors the value on the stage's filter through
		/// SetAsViewableAsync, so the filter's visibility follows the stage. The reply is success
		/// when the saved entity has a non-zero id.
		/// </summary>
		[ActionMethod(ApiName = "SetStageAsViewable", AppName = "platform", Description = "Set stage to viewable", UniqueName = "ellano_navigation_apps_setstageasviewable", MethodName = "setstageasviewable", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stageid", ParamName2 = "viewall")]
		public async Task<ActionResponse> SetStageAsViewableAsync(ActionRequest request, long StageId, bool ViewAll)
		{
			StageEntity entity = new StageEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest sRequest = SelectRequest.FromRequest(request);
				entity = await _repository.GetAsync<StageEntity>(sRequest, StageId);
				entity.ViewAll = ViewAll;
				ActionResponse<StageEntity> data = await _repository.SaveAsync<StageEntity>(request, entity);
				// entity becomes the saved entity. Its versionguid locates the filter and its
				// StageName goes into the message.
				entity = data.Result;
				if (data != null && data.Result != null)
				{
					SelectResponse<Filter> filterinfo = await _filterManager.GetFilterAsync(sRequest, data.Result.versionguid);
					if (filterinfo != null && filterinfo.Result != null)
						if (filterinfo != null && filterinfo.Result != null)
						{
							await _filterManager.SetAsViewableAsync(request, filterinfo.Result.FilterId, data.Result.ViewAll);
						}
				}
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				if (entity.__Id != 0)
				{
					return ActionResponse.CreateSuccessResponse(" Permission saved succesfully for stage:" + entity.StageName);
				}
				else
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse.CreateErrorResponse("1", "is Default failed");
				}

			}


		}

		/// <summary>
		/// Works like SetStageAsViewableAsync for ChangeAll, but with no filter counterpart: only
		/// the stage row changes.
		/// </summary>
		[ActionMethod(ApiName = "SetStageAsChangable", AppName = "platform", Description = "Set stage to changable", UniqueName = "ellano_navigation_apps_setstageaschangable", MethodName = "setstageaschangable", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stageid", ParamName2 = "changeall")]
		public async Task<ActionResponse> SetStageAsChangableAsync(ActionRequest request, long StageId, bool ChangeAll)
		{
			StageEntity entity = new StageEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest sRequest = SelectRequest.FromRequest(request);
				entity = await _repository.GetAsync<StageEntity>(sRequest, StageId);
				entity.ChangeAll = ChangeAll;
				ActionResponse<StageEntity> data = await _repository.SaveAsync<StageEntity>(request, entity);
				entity = data.Result;

				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				if (entity.__Id != 0)
				{
					return ActionResponse.CreateSuccessResponse("Permission saved successfully for stage : " + entity.StageName);
				}
				else
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse.CreateErrorResponse("1", "Permission failed");
				}

			}

		}
		/// <summary>
		/// Creates (StageChangeId 0) or updates a stage history row. RefGuid is used when set and
		/// VersionGuid otherwise, so a ChangeStage object that carries only VersionGuid still links
		/// the row to its record. The response's Result is the row re-read after commit.
		/// </summary>
		[ActionMethod(ApiName = "Save StageChange", AppName = "platform", Description = " To save data in  stagechange", UniqueName = "ellano_apps_stagechange", MethodName = "savestagechange", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> SaveStageChangeAsync(ActionRequest request, ChangeStage obj)
		{
			StageChangeEntity entity = new StageChangeEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest rrequest = SelectRequest.FromRequest(request);
				if (obj.StageChangeId == 0)
				{
					entity = new StageChangeEntity() { __IsNewEntity = true };
				}
				else
				{
					entity = await _repository.GetAsync<StageChangeEntity>(rrequest, obj.StageChangeId);
				}
				entity.Description = obj.Description;
				entity.StageId = obj.StageId;
				entity.ReasonId = obj.StageReasonId;
				entity.OldStageId = obj.OldStageId;
				// ChangeStageAsync sets RefGuid to VersionGuid explicitly, while
				// ProcessStageAuditAsync passes the request object, where the fallback applies.
				entity.RefGuid = obj.RefGuid != null ? obj.RefGuid : obj.VersionGuid;
				entity.InstalledAppId = obj.InstalledAppId;
				entity.CommentId = obj.CommentId;
				ActionResponse<StageChangeEntity> data = await _repository.SaveAsync<StageChangeEntity>(request, entity);
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				SelectResponse<StageChange> info = await GetStageChangeAsync(rrequest, data.Result.__Id);
				return ActionResponse.CreateSuccessResponse("StageChanges Saved successfully", info.Result);
			}
		}
		/// <summary>
		/// Reads one history row by id. SaveStageChangeAsync uses it to return the stored row.
		/// </summary>
		public async Task<SelectResponse<StageChange>> GetStageChangeAsync(SelectRequest request, long id)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageChange.Property.StageChangeId.ToString(), id);
			request.Filter(exp);
			return await GetSingleAsync<StageChange>(request);
		}

		/// <summary>
		/// Looks up the doc type whose table name matches and makes sure an automation event named
		/// after it exists. If the event has no template yet, it creates one with a single note.
		/// The event name is the doc type UniqueId with dots replaced by underscores plus
		/// "_stageid_updated", so "a.b" gives "a_b_stageid_updated".
		/// </summary>
		private async Task AuditStageAsync(ActionRequest request, ChangeStage stagereq, string tablename, Stage oldstage, Stage newstage)
		{
			try
			{
				SelectRequest srequest = SelectRequest.FromRequest(request);
				Exp exp = srequest.Filter();

				exp &= Exp.Eq("DocTypeTableName", tablename);
				srequest.Filter(exp);
				var doctype = await _doctypeManager.GetDocTypesAsync(srequest);
				if (doctype.Result != null && doctype.Result.Count > 0)
				{
					Ellano.Platform.Forms.Infos.DocType doc = doctype.Result[0];
					string assmbly = doc.UniqueId.Replace('.', '_');

					long eventid = 0;
					long templateid = 0;

					SelectResponse<Ellano.Platform.Automation.Infos.Event> eventinfo = await _ruleManager.GetOrCreateEventAsync(srequest, assmbly + "_stageid_updated", Ellano.Platform.Automation.Enums.EventType.DataChanged, doc.DocTypeId);
					if (eventinfo.Result != null)
					{
						eventid = eventinfo.Result.EventId;
					}

					List<Ellano.Platform.Automation.Requests.EventTemplateNote> tempnotesreq = new List<Ellano.Platform.Automation.Requests.EventTemplateNote>();
					Ellano.Platform.Automation.Requests.EventTemplateNote tempnotereq = new Ellano.Platform.Automation.Requests.EventTemplateNote();
					// The note text names the doc type and carries {{oldvalue}} and {{newvalue}}
					// placeholders.
					string NoteText = doc.DocTypeName + " Stage Changed from  {{oldvalue}} to  {{newvalue}}";
					SelectResponse<Ellano.Platform.Automation.Infos.EventTemplate> templateinfo = await _ruleManager.GetEventTemplateByEventIdAsync(srequest, eventid);
					if (templateinfo.Result != null)
					{
						templateid = templateinfo.Result.TemplateId;
					}
					tempnotereq.TemplateId = templateid;
					tempnotereq.NotesText = NoteText;
					tempnotereq.IsSystemGenerated = true;
					tempnotereq.LanguageId = 1;
					// When a note with exactly this text already exists, its text, system flag and
					// language are copied into the request.
					SelectResponse<Ellano.Platform.Automation.Infos.EventTemplateNote> evnttempnoteinfo = await _ruleManager.GetEventTemplateNoteAsync(srequest, NoteText);
					if (evnttempnoteinfo.Result != null)
					{
						tempnotereq.NotesText = evnttempnoteinfo.Result.NotesText;
						tempnotereq.IsSystemGenerated = evnttempnoteinfo.Result.IsSystemGenerated;
						tempnotereq.LanguageId = evnttempnoteinfo.Result.LanguageId;
					}
					tempnotesreq.Add(tempnotereq);

					Ellano.Platform.Automation.Requests.EventTemplate tempreq = new Ellano.Platform.Automation.Requests.EventTemplate() { TemplateId = templateid, EventId = eventid, EventTempNotes = tempnotesreq };

					//Create Event Template Object
					if (tempreq.TemplateId == 0)
					{
						ActionResponse<Ellano.Platform.Automation.Infos.EventTemplate> templateres = await _ruleManager.SaveEventTemplateAsync(request, tempreq);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Only rows whose status is Installed are returned, so rows set to another status through
		/// CreateDefaultStageRoleAsync are left out.
		/// </summary>
		[SelectMethod(ApiName = "Get Default Stage Roles", AppName = "platform", Description = "Get Default Stage Roles", UniqueName = "ellano_platform_apps_getdefaultstageroles", MethodName = "getdefaultstageroles", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid")]
		public async Task<SelectResponse<List<DefaultStageRole>>> GetDefaultStageRolesAsync(SelectRequest srequest, long InstalledAppId)
		{
			Exp exp = srequest.Filter();
			exp &= Exp.Eq(DefaultStageRole.Property.InstalledAppId.ToString(), InstalledAppId);
			exp &= Exp.Eq(DefaultStageRole.Property.StatusId.ToString(), (int)ConstEntity.ConstEntityStatus.Installed);
			srequest.Filter(exp);
			return await GetListAsync<DefaultStageRole>(srequest);
		}
		/// <summary>
		/// Applies the same Installed-status filter, by stage instead of by installed app.
		/// </summary>
		public async Task<SelectResponse<List<DefaultStageRole>>> GetDefaultStageRolesByStageIdAsync(SelectRequest srequest, long StageId)
		{
			Exp exp = srequest.Filter();
			exp &= Exp.Eq(DefaultStageRole.Property.StageId.ToString(), StageId);
			exp &= Exp.Eq(DefaultStageRole.Property.StatusId.ToString(), (int)ConstEntity.ConstEntityStatus.Installed);
			srequest.Filter(exp);
			return await GetListAsync<DefaultStageRole>(srequest);
		}

		/// <summary>
		/// Saves each StageRoles entry through CreateDefaultStageRoleAsync. This method opens no
		/// transaction of its own, so entries saved before a failure are kept and later entries are
		/// still tried. Failures are collected by stage name and joined with ";". Two failures give
		/// "Error in saving for A;Error in saving for B" with code "404".
		/// </summary>
		[ActionMethod(ApiName = "Save Default Stage Roles", AppName = "platform", Description = "Save Default Stage Roles", UniqueName = "ellano_platform_apps_savedefaultstageroles", MethodName = "savedefaultstageroles", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> SaveDefaultStageRolesAsync(ActionRequest request, Ellano.Platform.Apps.Requests.DefaultStageRole obj)
		{
			SelectRequest srequest = SelectRequest.FromRequest(request);
			long InstalledAppId = obj.InstalledAppId;
			List<string> errorlog = new List<string>();
			for (var i = 0; i < obj.StageRoles.Count; i++)
			{
				DefaultStageRoleProperties stageroleobj = obj.StageRoles[i];
				ActionResponse res = await CreateDefaultStageRoleAsync(request, InstalledAppId, stageroleobj);
				if (res.Status == ResponseStatus.Error)
				{
					SelectResponse<Stage> stageInfo = await GetStageAsync(srequest, stageroleobj.StageId);
					errorlog.Add("Error in saving for " + stageInfo.Result.StageName);
				}
			}
			if (errorlog.Count > 0)
			{
				string errorString = String.Join(";", errorlog);
				return ActionResponse.CreateErrorResponse("404", errorString);
			}
			return ActionResponse.CreateSuccessResponse("Permissions saved successfully");
		}
		/// <summary>
		/// Leaves at most one stage of the app with DefaultForAll true. Every stage is loaded and
		/// saved: the chosen one gets the given value and all others false. For stages 1, 2 and 3
		/// with StageId 2 and true, only stage 2 ends true. With false, all three end false. A
		/// StageId outside the app clears all of them and leaves the name in the message empty.
		/// </summary>
		[ActionMethod(ApiName = "Set Default Stage For All", AppName = "platform", Description = "Set default stage for all roles", UniqueName = "ellano_platform_apps_setdefaultforall", MethodName = "setdefaultforall", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stageid", ParamName2 = "defaultforall", ParamName3 = "installedappid")]
		public async Task<ActionResponse> SetDefaultForAllAsync(ActionRequest request, long StageId, bool DefaultForAll, long InstalledAppId)
		{
			StageEntity entity = new StageEntity();
			SelectRequest sRequest = SelectRequest.FromRequest(request);
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{



				SelectResponse<List<Stage>> Stages = await GetStagesAsync(sRequest, InstalledAppId);
				string stageName = "";
				for (var i = 0; i < Stages.Result.Count; i++)
				{
					entity = await _repository.GetAsync<StageEntity>(sRequest, Stages.Result[i].StageId);
					if (Stages.Result[i].StageId == StageId)
					{
						entity.DefaultForAll = DefaultForAll;
						stageName = entity.StageName;
					}
					else
					{
						entity.DefaultForAll = false;
					}
					ActionResponse<StageEntity> data = await _repository.SaveAsync<StageEntity>(request, entity);

					entity = data.Result;
					// A failed save of any stage rolls back the whole loop when this call started
					// the transaction.
					if (data.Status == ResponseStatus.Error)
					{
						if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
						return ActionResponse.CreateErrorResponse("1", "Default for all saving  failed");
					}

				}

				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				return ActionResponse.CreateSuccessResponse(" Permission saved succesfully for stage:" + stageName);

			}
		}
		/// <summary>
		/// Inserts or updates the default-role row for one StageId and RoleId pair. An existing row
		/// is loaded and updated; otherwise a new one is inserted. statusid comes from obj.Status,
		/// and GetDefaultStageRolesAsync only returns rows whose status is Installed.
		/// </summary>
		public async Task<ActionResponse> CreateDefaultStageRoleAsync(ActionRequest request, long InstalledAppId, DefaultStageRoleProperties obj)
		{
			SelectResponse<DefaultStageRole> info = new SelectResponse<DefaultStageRole>();
			SelectRequest srequest = SelectRequest.FromRequest(request);
			DefaultStageRoleEntity defaultstageroleEntity = new DefaultStageRoleEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{

				Exp exp = srequest.Filter();
				exp &= Exp.Eq(StageRole.Property.StageId.ToString(), obj.StageId);
				exp &= Exp.Eq(StageRole.Property.RoleId.ToString(), obj.RoleId);
				srequest.Filter(exp);

				info = await GetSingleAsync<DefaultStageRole>(srequest);
				// A match is found by stage and role only, so the pair identifies one default-role
				// row. Its IsExclude, InstalledAppId and status are then overwritten.
				if (info.Result != null)
				{
					defaultstageroleEntity = await _repository.GetAsync<DefaultStageRoleEntity>(srequest, info.Result.DefaultStageRoleId);
					defaultstageroleEntity.__IsNewEntity = false;
				}
				else
				{
					defaultstageroleEntity.__IsNewEntity = true;
				}
				defaultstageroleEntity.StageId = obj.StageId;
				defaultstageroleEntity.RoleId = obj.RoleId;
				defaultstageroleEntity.IsExclude = obj.IsExclude;
				defaultstageroleEntity.InstalledAppId = InstalledAppId;
				defaultstageroleEntity.statusid = obj.Status;
				ActionResponse<DefaultStageRoleEntity> data = await _repository.SaveAsync<DefaultStageRoleEntity>(request, defaultstageroleEntity);
				if (data.Status == ResponseStatus.Error)
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse.CreateErrorResponse("1", "Permissions saving failed");
				}
				else
				{
					if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				}

			}
			return ActionResponse.CreateSuccessResponse("Success");

		}

		[SelectMethod(ApiName = "Get Stagereasons", AppName = "platform", Description = "Get Stagereasons", UniqueName = "ellano_platform_apps_getstagereasons", MethodName = "getstagereasons", ModuleName = "apps", PackageName = "ellano", HasIdValue = true)]
		public async Task<SelectResponse<List<StageReason>>> GetStageReasonsAsync(SelectRequest request, long StageId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageReason.Property.StageId.ToString(), StageId);
			request.Filter(exp);
			return await GetListAsync<StageReason>(request);
		}

		/// <summary>
		/// Returns the stage history rows of the record whose RefGuid is given. These are the rows
		/// SaveStageChangeAsync writes.
		/// </summary>
		[SelectMethod(ApiName = "Get Stagechangereasons", AppName = "platform", Description = "Get Stagechangereasons", UniqueName = "ellano_platform_apps_stagechangereasons", MethodName = "stagechangereasons", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stageid", ParamName2 = "refguid")]
		public async Task<SelectResponse<List<StageChange>>> GetStageReasonsAsync(SelectRequest request, long StageId, string Refguid)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageChange.Property.RefGuid.ToString(), Refguid);
			request.Filter(exp);
			return await GetListAsync<StageChange>(request);
		}

		[SelectMethod(ApiName = "Get Stagereasons", AppName = "platform", Description = "Get Stagereasons", UniqueName = "ellano_platform_apps_getstagereason", MethodName = "getstagereason", ModuleName = "apps", PackageName = "ellano", HasIdValue = true)]
		public async Task<SelectResponse<StageReason>> GetStageReasonAsync(SelectRequest request, long reasonid)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageReason.Property.StageReasonId.ToString(), reasonid);
			request.Filter(exp);
			return await GetSingleAsync<StageReason>(request);
		}

		/// <summary>
		/// Offers a stage's reasons for selection. A non-zero reasontype limits the list to that
		/// type plus ReasonType.Both, so reasons marked Both appear for either type. A reasontype
		/// of 0 applies no type filter.
		/// </summary>
		[SelectMethod(ApiName = "Get Stage Reasons", AppName = "platform", Description = "To Get StageReasons ", UniqueName = "ellano_platform_apps_stagereasons_autocomplete", MethodName = "stagereasons", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stageid", ParamName2 = "reasontype", ParamName3 = "term", ParamName4 = "authtoken")]
		public async Task<SelectResponse<List<Core.Helpers.AutoComplete.Option>>> StageReasonAutoCompleteAsync(SelectRequest srequest, long stageid, int reasontype, string term, string authtoken)
		{
			try
			{
				Exp exp = srequest.Filter();
				if (!string.IsNullOrEmpty(term) && term != "undefined")
				{
					exp &= Exp.Like(StageReason.Property.Reason.ToString(), term);
					srequest.Filter(exp);
				}
				List<Core.Helpers.AutoComplete.Option> options = new List<Core.Helpers.AutoComplete.Option>();
				if (reasontype != 0)
				{
					List<int> resonlist = new List<int>();
					resonlist.Add((int)ReasonType.Both);
					resonlist.Add(reasontype);
					exp &= Exp.In(StageReason.Property.ReasonType.ToString(), resonlist);
				}
				// Written back again because the ReasonType condition was added after the term
				// condition was stored.
				srequest.Filter(exp);
				// GetStageReasonsAsync then ANDs the stage id onto this filter.
				var data = await GetStageReasonsAsync(srequest, stageid);

				if (data.Result.Count > 0)
					options = data.Result.Select(obj => new Core.Helpers.AutoComplete.Option(obj.Reason, obj.StageReasonId.ToString())).ToList();
				else
					options.Add(new Core.Helpers.AutoComplete.Option("No Data found", "0"));
				return new SelectResponse<List<Core.Helpers.AutoComplete.Option>>() { Result = options, TotalRecords = options.Count };
			}
			catch (Exception ex)
			{
				// Any exception produces null, as in the other autocomplete methods.
				return null;
			}
		}
		/// <summary>
		/// Matches the reason text exactly within one stage and installed app.
		/// </summary>
		public async Task<SelectResponse<StageReason>> GetStageReasonAsync(SelectRequest request, long stageid, long installedappid, string reason)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageReason.Property.StageId.ToString(), stageid);
			exp &= Exp.Eq(StageReason.Property.InstalledAppId.ToString(), installedappid);
			exp &= Exp.Eq(StageReason.Property.Reason.ToString(), reason);
			request.Filter(exp);
			return await GetSingleAsync<StageReason>(request);
		}

		public async Task<SelectResponse<List<StageReason>>> GetStageReasonsAsync(SelectRequest request)
		{
			return await GetListAsync<StageReason>(request);
		}

		/// <summary>
		/// Inserts a reason (StageReasonId 0) or updates an existing one. RemoteId is overwritten
		/// only when supplied. The response is the reason re-read after commit, with data.Result
		/// supplying the new id.
		/// </summary>
		[ActionMethod(ApiName = "Save StageReason", AppName = "platform", Description = "Save StageReason", UniqueName = "ellano_navigation_apps_stagereason", MethodName = "stagereason", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse<StageReason>> SaveStageReasonAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageReason obj)
		{
			StageReasonEntity entity = new StageReasonEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest rrequest = SelectRequest.FromRequest(request);
				if (obj.StageReasonId == 0)
				{
					entity = new StageReasonEntity() { __IsNewEntity = true };
				}
				else
				{
					entity = await _repository.GetAsync<StageReasonEntity>(rrequest, obj.StageReasonId);
				}
				entity.StageId = obj.StageId;
				entity.Reason = obj.Reason;
				entity.ReasonType = obj.ReasonType;
				if (!string.IsNullOrEmpty(obj.RemoteId))
				{
					entity.remoteid = obj.RemoteId;
				}
				ActionResponse<StageReasonEntity> data = await _repository.SaveAsync<StageReasonEntity>(request, entity);
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				SelectResponse<StageReason> info = await GetStageReasonAsync(rrequest, data.Result.__Id);
				StageReason robj = info.Result;
				return ActionResponse<StageReason>.CreateSuccessResponse("StageReason Saved successfully", robj);
			}
		}
		#region GetStagechanges
		/// <summary>
		/// Returns the single history row saved with the given comment id. ProcessStageAuditAsync
		/// stores request.CommentId on the row it saves.
		/// </summary>
		[SelectMethod(ApiName = "Get Stagechanges by commentid", AppName = "platform", Description = "Get Stagechanges By commentid", UniqueName = "ellano_platform_apps_getstagechanges_get", MethodName = "GetStageChangesAsyncByCommentId", ModuleName = "apps", PackageName = "ellano", ParamName1 = "commentid")]
		public async Task<SelectResponse<StageChange>> GetStageChangesAsyncByCommentId(SelectRequest request, long commentid)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageChange.Property.CommentId.ToString(), commentid);
			request.Filter(exp);
			return await GetSingleAsync<StageChange>(request);
		}

		#endregion
		/// <summary>
		/// Removes the reason row through DeleteAsync, unlike DeleteStageAsync's status change. Any
		/// exception is rolled back and returned as an error carrying the exception message.
		/// </summary>
		[ActionMethod(ApiName = "Delete StageReason", AppName = "platform", Description = "Delete StageReason", UniqueName = "ellano_navigation_apps_deletestagereason", MethodName = "deletestagereason", ModuleName = "apps", PackageName = "ellano", ParamName1 = "reasonid")]
		public async Task<ActionResponse<StageReason>> DeleteStageReasonAsync(ActionRequest request, long Id)
		{
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				try
				{
					await _repository.DeleteAsync<StageReasonEntity>(request, Id);
					if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
					return ActionResponse<StageReason>.CreateSuccessResponse("StageReason deleted successfully", null);
				}
				catch (Exception ex)
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse<StageReason>.CreateErrorResponse("1", "Error : " + ex.Message);
				}
			}
		}

		/// <summary>
		/// There is no status condition, so rows set to InActive by RemoveRoleFromStageAsync are
		/// returned too.
		/// </summary>
		[SelectMethod(ApiName = "Get Stageroles", AppName = "platform", Description = "Get Stageroles by stageid", UniqueName = "ellano_platform_apps_getstageroles", MethodName = "getstageroles", ModuleName = "apps", PackageName = "ellano", HasIdValue = true)]
		public async Task<SelectResponse<List<StageRole>>> GetStageRolesAsync(SelectRequest request, long StageId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageRole.Property.StageId.ToString(), StageId);
			request.Filter(exp);
			return await GetListAsync<StageRole>(request);
		}
		/// <summary>
		/// Returns the current user's role rows for one stage. The flag tested depends on the
		/// stage's ChangeAll: true selects rows with ExcludeChangeRole set, and false selects rows
		/// with ViewStage set. The stage must exist, because its ChangeAll is read directly.
		/// </summary>
		[SelectMethod(ApiName = "Change StageRoles", AppName = "platform", Description = "Change StageRoles", UniqueName = "ellano_navigation_apps_changestageroles", MethodName = "getchangestageroles", ModuleName = "apps", PackageName = "ellano", ParamName1 = "stageid")]
		public async Task<SelectResponse<List<StageRole>>> GetchangestageRolesAsync(SelectRequest srequest, long StageId)
		{
			SelectResponse<Stage> stageinfo = await GetStageAsync(srequest, StageId);
			Exp exp = srequest.Filter();
			// The user's roles come from a subquery on ellanopermissions_userroles, so the role
			// filter is evaluated in SQL.
			Exp exp1 = Exp.Eq(UserRole.Property.UserId.ToString(), srequest.Identity.UserId);
			Select sql = new Select("ellanopermissions_userroles")
						 .Columns(UserRole.Property.RoleId.ToString())
						 .Where(exp1);
			Exp exp2 = Exp.In(StageRole.Property.RoleId.ToString(), sql);
			if (stageinfo.Result.ChangeAll) exp &= Exp.Eq(StageRole.Property.ExcludeChangeRole.ToString(), true);
			else exp &= Exp.Eq(StageRole.Property.ViewStage.ToString(), true);
			exp &= Exp.Eq(StageRole.Property.StageId.ToString(), StageId);
			exp &= exp2;
			srequest.Filter(exp);
			return await GetListAsync<StageRole>(srequest);
		}
		/// <summary>
		/// Builds the ids of stages the current user may view. It starts from the stages with
		/// ViewAll, removes one when a user role row for it has ExcludeViewRole, and adds stages
		/// where a user role row has ViewStage. The result is merged and de-duplicated. Example:
		/// stages 1 and 2 have ViewAll and 3 does not; the user's rows exclude 2 and grant view on
		/// 3; the result is [1, 3].
		/// </summary>
		public async Task<List<long>> GetviewstageRolesAsync(SelectRequest srequest, long InstalledAppId)
		{
			SelectResponse < List<Stage>> stagesinfo = await GetStagesAsync(srequest, InstalledAppId);
			var viewallstages = stagesinfo.Result.Where(obj => obj.ViewAll == true).Select(obj => obj.StageId).ToList();
			List<long> finalstages = new List<long>();
			foreach (Stage stage in stagesinfo.Result)
			{
				Exp exp = srequest.Filter();
				Exp exp1 = Exp.Eq(UserRole.Property.UserId.ToString(), srequest.Identity.UserId);
				Select sql = new Select("ellanopermissions_userroles")
							 .Columns(UserRole.Property.RoleId.ToString())
							 .Where(exp1);
				Exp exp2 = Exp.In(StageRole.Property.RoleId.ToString(), sql);
				// Setting the filter to the role subquery on every pass replaces the previous
				// stage's condition. Each query is therefore the user's roles AND this stage only.
				srequest.Filter(exp2);
				SelectResponse<List<StageRole>> stageroleinfo = await GetStageRolesAsync(srequest, stage.StageId);

				if (stageroleinfo.Result != null && stageroleinfo.Result.Count > 0)
				{
					// FirstOrDefault returns 0 when no row matches, and the 0 is ignored below.
					var viewstagedata = stageroleinfo.Result.Where(obj => obj.ViewStage).Select(obj => obj.StageId).FirstOrDefault();
					if (viewstagedata != 0)
					{
						finalstages.Add(viewstagedata);
					}
					var excludeddata = stageroleinfo.Result.Where(obj => obj.ExcludeViewRole).Select(obj => obj.StageId).FirstOrDefault();
					if (excludeddata != 0)
					{
						viewallstages.Remove(excludeddata);
					}
				}
			}
			// A stage removed by an exclusion comes back if another of the user's roles grants
			// ViewStage on it.
			viewallstages = viewallstages.Concat(finalstages).Distinct().ToList();
			return viewallstages;
		}
		public async Task<SelectResponse<List<StageRole>>> GetStageRolesAsync(SelectRequest request, long RoleId, long InstalledAppId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageRole.Property.RoleId.ToString(), RoleId);
			exp &= Exp.Eq(StageRole.Property.StageId.ToString(), InstalledAppId);
			request.Filter(exp);
			return await GetListAsync<StageRole>(request);
		}
		public async Task<SelectResponse<StageRole>> GetStageRolesbystageandroleidAsync(SelectRequest request, long RoleId, long StageId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageRole.Property.RoleId.ToString(), RoleId);
			exp &= Exp.Eq(StageRole.Property.StageId.ToString(), StageId);
			request.Filter(exp);
			return await GetSingleAsync<StageRole>(request);
		}

		/// <summary>
		/// Admins get the stages without role data. For other users, each stage's StageRoles are
		/// filled from GetchangestageRolesAsync, and a stage with no matching rows keeps whatever
		/// StageRoles it was loaded with.
		/// </summary>
		[SelectMethod(ApiName = "Get All Change StageRoles ", AppName = "platform", Description = "Get All Change StageRoles", UniqueName = "ellano_navigation_apps_getallchangestageroles", MethodName = "getallchangestageroles", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid")]
		public async Task<SelectResponse<List<Stage>>> GetallstagechangerolesAsync(SelectRequest srequest, long InstalledAppId)
		{

			SelectResponse<List<Stage>> stages = await GetStagesAsync(srequest, InstalledAppId);
			if (!srequest.Identity.IsAdmin)
			{
				for (var i = 0; i < stages.Result.Count; i++)
				{
					SelectResponse<List<StageRole>> stageroledata = await GetchangestageRolesAsync(srequest, stages.Result[i].StageId);
					if (stageroledata != null && stageroledata.Result != null && stageroledata.Result.Count > 0)
					{
						stages.Result[i].StageRoles = stageroledata.Result;
					}
				}
			}
			return stages;

		}
		public async Task<SelectResponse<List<StageRole>>> GetStageRolesAsync(SelectRequest request)
		{
			return await GetListAsync<StageRole>(request);
		}

		/// <summary>
		/// The four role endpoints differ only in the IsView flag passed to the shared add and
		/// remove helpers.
		/// </summary>
		[ActionMethod(ApiName = "Addviewrole", AppName = "platform", Description = "Add role to view permission", UniqueName = "ellano_navigation_apps_addviewrole", MethodName = "addviewrole", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> AddViewRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj)
		{
			return await AddRoleToStageAsync(request, obj, true);
		}

		[ActionMethod(ApiName = "Addchangerole", AppName = "platform", Description = "Add role to change permission", UniqueName = "ellano_navigation_apps_addchangerole", MethodName = "addchangerole", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> AddChangeRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj)
		{
			return await AddRoleToStageAsync(request, obj, false);
		}

		[ActionMethod(ApiName = "RemoveChangeRole", AppName = "platform", Description = "Remove role from change permission", UniqueName = "ellano_navigation_apps_removechangerole", MethodName = "removechangerole", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> RemoveChangeRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj)
		{
			return await RemoveRoleFromStageAsync(request, obj, false);
		}

		[ActionMethod(ApiName = "RemoveViewRole", AppName = "platform", Description = "Remove role from view permission", UniqueName = "ellano_navigation_apps_removeviewrole", MethodName = "removeviewrole", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse> RemoveViewRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj)
		{
			return await RemoveRoleFromStageAsync(request, obj, true);
		}
		/// <summary>
		/// Inserts or updates the StageRole row for StageId and RoleId, then grants the role on the
		/// stage's filter. A new row starts with view only. Adding view sets ViewStage and clears
		/// both exclusions. Adding change sets ChangeStage and ViewStage, so change permission
		/// includes view. A row that had been set InActive is made Installed again.
		/// </summary>
		private async Task<ActionResponse> AddRoleToStageAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj, Boolean IsView)
		{
			SelectResponse<StageRole> info = new SelectResponse<StageRole>();
			SelectRequest srequest = SelectRequest.FromRequest(request);

			Exp exp = srequest.Filter();
			exp &= Exp.Eq(StageRole.Property.StageId.ToString(), obj.StageId);
			exp &= Exp.Eq(StageRole.Property.RoleId.ToString(), obj.RoleId);
			srequest.Filter(exp);

			StageRoleEntity entity = new StageRoleEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				info = await GetSingleAsync<StageRole>(srequest);
				if (info.Result != null)
				{
					entity = await _repository.GetAsync<StageRoleEntity>(srequest, info.Result.StageRoleId);
				}
				else entity = new StageRoleEntity() { ViewStage = true, ChangeStage = false, StageId = obj.StageId, RoleId = obj.RoleId };

				if (IsView)
				{
					entity.ViewStage = true;
					entity.ExcludeViewRole = false;
					entity.ExcludeChangeRole = false;
				}
				else
				{

					entity.ChangeStage = true;
					entity.ExcludeViewRole = false;
					entity.ExcludeChangeRole = false;
					entity.ViewStage = true;
				}
				// The request's exclusion flags are applied after the grants and override them.
				// For example, an add-change call with ExcludeChangeRole true ends with
				// ExcludeChangeRole true and both ChangeStage and ViewStage false.
				if (obj.ExcludeViewRole)
				{
					entity.ExcludeViewRole = true;
					entity.ChangeStage = false;
					entity.ViewStage = false;
				}
				if (obj.ExcludeChangeRole)
				{
					entity.ExcludeChangeRole = true;
					entity.ChangeStage = false;
					entity.ViewStage = false;
				}
				if (entity.statusid == (int)ConstEntity.ConstEntityStatus.InActive)
				{
					entity.statusid = (int)ConstEntity.ConstEntityStatus.Installed;
				}

				ActionResponse<StageRoleEntity> data = await _repository.SaveAsync<StageRoleEntity>(request, entity);

				SelectResponse<Stage> stageinfo = await GetStageAsync(srequest, obj.StageId);
				if (stageinfo.Result != null)
				{
					SelectResponse<Filter> filterinfo = await _filterManager.GetFilterAsync(srequest, stageinfo.Result.VersionGuid);
					if (filterinfo.Result != null)
					{
						FilterRole filterrolereq = new FilterRole()
						{
							Filter_Id = filterinfo.Result.FilterId,
							RoleId = obj.RoleId,
							ExcludeViewFilter = obj.ExcludeViewRole
						};
						// The filter role is added for view and change alike, with
						// ExcludeViewFilter copied from the request.
						await _filterManager.AddViewRoleAsync(request, filterrolereq);
					}
				}
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
			}
			return ActionResponse.CreateSuccessResponse("Stage permission saves successfully");

		}
		/// <summary>
		/// Clears ViewStage or ChangeStage, and the request's exclusion flags clear the matching
		/// exclusions. When all four flags end false, the row is marked InActive instead of
		/// deleted, which AddRoleToStageAsync later reverses. Only view removals update the stage's
		/// filter. A missing row changes nothing and still returns success.
		/// </summary>
		public async Task<ActionResponse> RemoveRoleFromStageAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj, Boolean isView)
		{
			SelectRequest srequest = SelectRequest.FromRequest(request);
			SelectResponse<StageRole> info = new SelectResponse<StageRole>();

			Exp exp = srequest.Filter();
			exp &= Exp.Eq(StageRole.Property.StageId.ToString(), obj.StageId);
			exp &= Exp.Eq(StageRole.Property.RoleId.ToString(), obj.RoleId);
			srequest.Filter(exp);

			StageRoleEntity entity = new StageRoleEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				info = await GetSingleAsync<StageRole>(srequest);
				if (info != null && info.Result != null)
				{
					entity = await _repository.GetAsync<StageRoleEntity>(srequest, info.Result.StageRoleId);
					if (isView)
					{
						entity.ViewStage = false;
					}
					else
					{
						entity.ChangeStage = false;
					}
					if (obj.ExcludeViewRole)
					{
						entity.ExcludeViewRole = false;
					}
					if (obj.ExcludeChangeRole)
					{
						entity.ExcludeChangeRole = false;
					}
					if (!entity.ViewStage && !entity.ChangeStage && !entity.ExcludeViewRole && !entity.ExcludeChangeRole)
					{
						entity.statusid = (int)ConstEntity.ConstEntityStatus.InActive;
					}

					ActionResponse<StageRoleEntity> data = await _repository.SaveAsync<StageRoleEntity>(request, entity);
					SelectResponse<Stage> stageinfo = await GetStageAsync(srequest, obj.StageId);
					if (stageinfo.Result != null & isView)
					{
						SelectResponse<Filter> filterinfo = await _filterManager.GetFilterAsync(srequest, stageinfo.Result.VersionGuid);
						if (filterinfo.Result != null)
						{
							FilterRole filterrolereq = new FilterRole()
							{
								Filter_Id = filterinfo.Result.FilterId,
								RoleId = obj.RoleId,
								ExcludeViewFilter = obj.ExcludeViewRole
							};
							ActionResponse filterdata = await _filterManager.RemoveViewRoleAsync(request, filterrolereq);
							if (filterdata.Status == ResponseStatus.Error)
							{
								return ActionResponse.CreateErrorResponse("Error", "Error while removing filter permission ");
							}
						}
					}
					if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				}

			}
			return ActionResponse.CreateSuccessResponse("Stage permission removed successfully", null);
		}

		/// <summary>
		/// Inserts or updates the StageRole row for a stage and role. For an existing row only
		/// RemoteId can change, and only when supplied. The four permission flags are copied only
		/// when a new row is created.
		/// </summary>
		public async Task<ActionResponse> SaveStageRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj)
		{
			SelectResponse<StageRole> info = new SelectResponse<StageRole>();
			SelectRequest srequest = SelectRequest.FromRequest(request);

			Exp exp = srequest.Filter();
			exp &= Exp.Eq(StageRole.Property.StageId.ToString(), obj.StageId);
			exp &= Exp.Eq(StageRole.Property.RoleId.ToString(), obj.RoleId);
			srequest.Filter(exp);

			StageRoleEntity stageroleEntity = new StageRoleEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				info = await GetSingleAsync<StageRole>(srequest);
				if (info.Result != null)
				{
					stageroleEntity = await _repository.GetAsync<StageRoleEntity>(srequest, info.Result.StageRoleId);
					stageroleEntity.__IsNewEntity = false;
				}
				else
				{
					stageroleEntity.__IsNewEntity = true;
					stageroleEntity.StageId = obj.StageId;
					stageroleEntity.RoleId = obj.RoleId;
					stageroleEntity.ViewStage = obj.ViewStage;
					stageroleEntity.ChangeStage = obj.ChangeStage;
					stageroleEntity.ExcludeViewRole = obj.ExcludeViewRole;
					stageroleEntity.ExcludeChangeRole = obj.ExcludeChangeRole;
				}
				if (!string.IsNullOrEmpty(obj.RemoteId))
				{
					stageroleEntity.remoteid = obj.RemoteId;
				}
				ActionResponse<StageRoleEntity> data = await _repository.SaveAsync<StageRoleEntity>(request, stageroleEntity);
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				if (stageroleEntity.__Id != 0)
				{
					return ActionResponse.CreateSuccessResponse("StageRole Saved successfully ");
				}
				else
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse.CreateErrorResponse("1", "failed");
				}

			}
		}


		//StageStatus operations start here
		[SelectMethod(ApiName = "Get StageStatus", AppName = "platform", Description = "Get StageStatus", UniqueName = "ellano_platform_apps_getstagestatus", MethodName = "getstagestatus", ModuleName = "apps", PackageName = "ellano", ParamName1 = "id")]
		public async Task<SelectResponse<StageStatus>> GetStageStatusAsync(SelectRequest request, long StageStatusId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageStatus.Property.StageStatusId.ToString(), StageStatusId);
			request.Filter(exp);
			return await GetSingleAsync<StageStatus>(request);
		}

		[SelectMethod(ApiName = "Get StageStatuses", AppName = "platform", Description = "Get StageStatuses By AppKeyId", UniqueName = "ellano_platform_apps_getstagestatuses", MethodName = "getstagestatuses", ModuleName = "apps", PackageName = "ellano", ParamName1 = "appkeyid")]
		public async Task<SelectResponse<List<StageStatus>>> GetStageStatusesAsync(SelectRequest request, long AppkeyId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageStatus.Property.AppkeyId.ToString(), AppkeyId);
			request.Filter(exp);
			return await GetListAsync<StageStatus>(request);
		}
		/// <summary>
		/// The app key and RefStatusId pair is the key GetOrCreateStageStatusAsync uses to find an
		/// existing status before creating one.
		/// </summary>
		public async Task<SelectResponse<StageStatus>> GeStageStatusByAppkeyAsync(SelectRequest request, long appkeyid, int RefStatusId)
		{
			Exp exp = request.Filter();
			exp &= Exp.Eq(StageStatus.Property.AppkeyId.ToString(), appkeyid);
			exp &= Exp.Eq(StageStatus.Property.RefStatusId.ToString(), RefStatusId);

			request.Filter(exp);
			return await GetSingleAsync<StageStatus>(request);
		}

		[ActionMethod(ApiName = "Save StageStatus", AppName = "platform", Description = "Save StageStatus", UniqueName = "ellano_navigation_apps_savestagestatus", MethodName = "savestagestatus", ModuleName = "apps", PackageName = "ellano")]
		public async Task<ActionResponse<StageStatus>> SaveStageStatusAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageStatus obj)
		{
			StageStatusEntity stagestatusentity = new StageStatusEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest rrequest = SelectRequest.FromRequest(request);


				// Validation runs before any read, so a rejected status is never saved.
				ActionResponse validateresult = await obj.ValidateAsync(request);
				if (validateresult.Status == ResponseStatus.Error)
				{
					return new ActionResponse<StageStatus>() { Code = "1", Message = validateresult.Message, Status = ResponseStatus.Error };
				}


				if (obj.StageStatusId == 0)
				{
					stagestatusentity = new StageStatusEntity() { __IsNewEntity = true };
				}
				else
				{
					stagestatusentity = await _repository.GetAsync<StageStatusEntity>(rrequest, obj.StageStatusId);
				}

				// An id that loads no row falls back to a fresh entity, which the fields below
				// then fill.
				if (stagestatusentity == null)
				{
					stagestatusentity = new StageStatusEntity();
				}

				stagestatusentity.AppkeyId = obj.AppKeyId;
				stagestatusentity.RefStatusId = obj.RefStatusId;
				stagestatusentity.StageStatusName = obj.StageStatusName;

				ActionResponse<StageStatusEntity> data = await _repository.SaveAsync<StageStatusEntity>(request, stagestatusentity);
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				SelectResponse<StageStatus> info = await GetStageStatusAsync(rrequest, data.Result.__Id);
				StageStatus robj = info.Result;
				return ActionResponse<StageStatus>.CreateSuccessResponse("StageStatus Saved successfully", robj);
			}
		}
		// Get StageStatusRecord by appkeyunique id if not exists create new one
		public async Task<SelectResponse<StageStatus>> GetOrCreateStageStatusAsync(ActionRequest request, string AppkeyUniqueId, int RefStatusId,bool IsSystemGenerated,string StatusName)
		{
			try
			{
				SelectRequest srequest = SelectRequest.FromRequest(request);
				SelectResponse<Ellano.Platform.AppKeys.Infos.AppKey> appkey = await _appkeyManager.GetOrCreateAppKeyAsync(request, AppkeyUniqueId);
				SelectResponse<StageStatus> stageStatus =  await  GeStageStatusByAppkeyAsync(srequest,appkey.Result.AppKeyId, RefStatusId);

				if (stageStatus.Result != null)
					return stageStatus;
				StageStatusEntity entity = new StageStatusEntity() { RefStatusId = RefStatusId, StageStatusName = StatusName, AppkeyId = appkey.Result.AppKeyId, IsSystemGenerated = IsSystemGenerated };
				entity.__IsNewEntity = true;
				ActionResponse<StageStatusEntity> data = await _repository.SaveAsync<StageStatusEntity>(request, entity);
				entity = data.Result;
				return await GetStageStatusAsync(srequest, entity.__Id);
			}
			catch (Exception Ex)
			{
				throw Ex;
			}
		}

		/// <summary>
		/// Deletes a status only when no stage references it. The check counts stages across all
		/// installed apps through GetstagesbystatusidAsync. Any exception is rolled back and
		/// returned as an error with the exception message.
		/// </summary>
		[ActionMethod(ApiName = "Delete StageStatus", AppName = "platform", Description = "Delete StageStatus", UniqueName = "ellano_navigation_apps_deletestagestatus", MethodName = "deletestagestatus", ModuleName = "apps", PackageName = "ellano", ParamName1 = "id")]
		public async Task<ActionResponse<StageStatus>> DeleteStageStatusAsync(ActionRequest request, long Id)
		{
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				try
				{
					SelectRequest srequest = SelectRequest.FromRequest(request);
					var stageentity = new StageEntity();

					//Check for stages if the status has applied to any stage.
					var stageinfo = await GetstagesbystatusidAsync(srequest, Id);
					if (stageinfo.Result.Count == 0)
					{

						await _repository.DeleteAsync<StageStatusEntity>(request, Id);
					}
					else
					{
						if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
						return ActionResponse<StageStatus>.CreateErrorResponse("Failed", "Can Not delete this status because it has assigned to a stage");
					}
					if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
					return ActionResponse<StageStatus>.CreateSuccessResponse("StageStatus deleted successfully", null);
				}
				catch (Exception ex)
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse<StageStatus>.CreateErrorResponse("1", "Error : " + ex.Message);
				}
			}
		}


		//StageStatus operations end here


	}

}
