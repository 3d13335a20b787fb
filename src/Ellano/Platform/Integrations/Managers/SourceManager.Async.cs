/*
 * Stores and looks up sources, their settings and their sync settings through the repository and
 * the select helpers inherited from BaseManager. Each save opens a transaction on the action
 * request, either creates a new entity or loads the existing one by id, copies the request fields
 * onto it, saves it, and commits only when that call started the transaction. Each lookup sets the
 * filter on the SelectRequest it is given, usually ANDed with the filter already there, then hands
 * the request to GetSingleAsync or GetListAsync. Because the filter is written into the caller's
 * request, reusing one request across lookups stacks their conditions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Entities;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Integrations.Resources;
using Ellano.Core;
using Ellano.Data;
using Ellano.Platform.Managers;
using Ellano.Dependency;
using Ellano.Platform.DataSources.Attributes;

using Ellano.Core.Helpers;
using AutoComplete = Ellano.Core.Helpers.AutoComplete;

namespace Ellano.Platform.Integrations.Managers
{
	internal class SourceManager : BaseManager, ISourceManager
    {
		private readonly IStageManager _stageManager = null;
        public SourceManager()
        {
            // The stage manager is resolved once per instance here, while the app manager in
            // SaveSourceAsync is resolved again on every call.
            _stageManager = DependencyConfig.Resolve<IStageManager>();
        }
        #region Save Source
        [ActionMethod(ApiName = "save source", AppName = "platform", Description = "to save source data", UniqueName = "ellano_platform_sources_save", MethodName = "save", ModuleName = "sources", PackageName = "ellano")]
        public async Task<ActionResponse<Source>> SaveSourceAsync(ActionRequest request, Ellano.Platform.Integrations.Requests.Source reqObj)
		{
			// Validation runs before any transaction is opened, so a failed request touches no
			// data and returns code "1" with the validator's message, status and errors.
			var validateResult = await reqObj.ValidateAsync(request);
			if (validateResult.Status == ResponseStatus.Failure)
			{
				var errorRes = new ActionResponse<Source>();
				errorRes.Code = "1";
				errorRes.Message = validateResult.Message;
				errorRes.Status = validateResult.Status;
				errorRes.Errors = validateResult.Errors;
				return errorRes;
			}
			using (var requestTrans = await request.BeginTransactionAsync())
			{
				var selrequest = SelectRequest.FromRequest(request);
				var StageManager = _stageManager;
				
				IAppManager AppManager = DependencyConfig.Resolve<IAppManager>();
				// The installed app record for the Sources app is what ties a new source to a
				// workflow stage.
				var AppInfo = await AppManager.GetInstalledAppAsync(selrequest, Ellano.Platform.Integrations.Resources.Apps.Sources.ToString());
				long stageId = 0;
				if(reqObj.StageId ==0 && AppInfo?.Result !=null)
				{
					var stageInfo = await StageManager.GetFirstStageAsync(selrequest,AppInfo.Result.InstalledAppId, 1);
					if(stageInfo.Result!=null)
						stageId = stageInfo.Result.StageId;
				}
				
				SourceEntity entity;
				// A SourceId of 0 means create; any other value loads the stored entity and
				// overwrites its fields.
				if (reqObj.SourceId == 0)
				{

					entity = new SourceEntity();
					entity.__IsNewEntity = true;
				}
				else
				{

					entity = await _repository.GetAsync<SourceEntity>(selrequest, reqObj.SourceId);
				}
				entity.SourceName = reqObj.SourceName;
				entity.Description = reqObj.Description;
				entity.StageId = stageId;
				entity.UniqueId = reqObj.UniqueId;
				// A non-empty RemoteId takes the place of UniqueId; for example UniqueId "a" with
				// RemoteId "b" stores "b".
				if (!string.IsNullOrEmpty(reqObj.RemoteId))
					entity.UniqueId = reqObj.RemoteId;
				var result = await _repository.SaveAsync<SourceEntity>(request, entity);

				entity = result.Result;
				// When an outer caller already began the transaction, StartedLocal is false and
				// the commit is left to that caller.
				if (requestTrans.StartedLocal)
					await request.CommitTransactionAsync();

				var sRequest = SelectRequest.FromRequest(request);
				// The saved row is read back through GetSourceAsync by its new or existing id, so
				// the response carries the Source read model.
				var info = await GetSourceAsync(sRequest, entity.__Id);
				// The message depends only on whether the request carried an id, not on what the
				// repository did.
				if (reqObj.SourceId != 0)
				{
					return ActionResponse<Source>.CreateSuccessResponse("Source Updated successfully.", info.Result);
				}
				return ActionResponse<Source>.CreateSuccessResponse("Source Saved Successfully.", info.Result);
			}
		}
        #endregion
		#region Get Source

        [SelectMethod(ApiName = "get source", AppName = "platform", Description = "to get source data", UniqueName = "ellano_platform_sources_get", MethodName = "get", ModuleName = "sources", PackageName = "ellano", HasIdValue=true)]
        public async Task<SelectResponse<Source>> GetSourceAsync(SelectRequest request, long Id)
        {
			// The id condition is ANDed with any filter the caller already placed on the request.
			request.Filter(request.Filter() & Exp.Eq(Source.Property.SourceId.ToString(), Id));	
            return await GetSingleAsync<Source>(request);
        }
		#endregion

        #region Get Source AutoComplete

        [SelectMethod(ApiName = "Get Source Autocomplete", AppName = "platform", Description = "To Get sources", UniqueName = "ellano_platform_sources_autocomplete", MethodName = "autocomplete", ModuleName = "sources", PackageName = "ellano", ParamName1 ="term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<AutoComplete.Option>>> SourceAutoCompleteAsync(SelectRequest srequest, string term,string authtoken)
        {
              
            // An empty term or the literal text "undefined" adds no name filter, so every source
            // the request allows is returned.
            if(!string.IsNullOrEmpty(term) && term !="undefined")
            {
				// The term is passed to Like as given, with no wildcards added here.
				srequest.Filter(srequest.Filter() & Exp.Like(Source.Property.SourceName.ToString(),term));
            }
            
            var data =await GetSourcesAsync(srequest);

            var options = new List<AutoComplete.Option>();
                
            // With no matches a single placeholder option with value "0" is returned, so
            // TotalRecords is then 1.
            if (data.Result.Count > 0)

                options = data.Result.Select(obj => new AutoComplete.Option(obj.SourceName, obj.SourceId.ToString())).ToList();
            else
                  options.Add(new AutoComplete.Option("No Data found", "0"));
          
            // TotalRecords counts the options built, not the rows in the store.
            return new SelectResponse<List<AutoComplete.Option>> { Result = options, TotalRecords = options.Count};
        }
        #endregion
		public async Task<SelectResponse<List<Source>>> GetSourcesAsync(SelectRequest request)
        {
            return await GetListAsync<Source>(request);
        }
		public async Task<SelectResponse<List<Source>>> GetSourceByNameAsync(SelectRequest request, string SourceName)
		{
			// A list is returned because the name filter may match more than one source.
			request.Filter(request.Filter() & Exp.Eq(Source.Property.SourceName.ToString(), SourceName));
			return await GetListAsync<Source>(request);
		}
		public async Task<SelectResponse<Source>> GetSourceAsync(SelectRequest request, string SourceName)
		{
			// Unlike GetSourceByNameAsync, this overload returns a single Source for the name.
			request.Filter(Exp.Eq(Source.Property.SourceName.ToString(), SourceName) & request.Filter());

			return await GetSingleAsync<Source>(request);
		}
		public async Task<SelectResponse<Source>> GetSourceByUniqueIdAsync(SelectRequest request, string UniqueId)
		{
			request.Filter(Exp.Eq(Source.Property.UniqueId.ToString(), UniqueId) & request.Filter());

			return await GetSingleAsync<Source>(request);
		}

		#region Delete setting
        [ActionMethod(ApiName = "delete setting", AppName = "platform", Description = "delete setting", UniqueName = "ellano_platform_sources_deletesetting", MethodName = "deletesourcesetting", ModuleName = "sources", PackageName = "ellano",ParamName1 ="id")]
		public async Task<ActionResponse<SourceSetting>> DeleteSettingAsync(ActionRequest request, long SourceSettingId)
		{
			using (var requestTrans = await request.BeginTransactionAsync())
			{
				var selrequest = SelectRequest.FromRequest(request);
				var sourceinfoResult = await GetSettingAsync(selrequest, SourceSettingId);
				var sourceinfo = sourceinfoResult.Result;


				// The row is removed by SourceSettingId inside the transaction opened above.
				var result = await _repository.DeleteAsync<SourceSettingEntity>(request, SourceSettingId);
				if (requestTrans.StartedLocal)
					await request.CommitTransactionAsync();
			}
            // The response is built after the using block has disposed the transaction, and it
            // carries no setting.
            return ActionResponse<SourceSetting>.CreateSuccessResponse("Source deleted successfully",null);
        }
		#endregion

		#region Get Source Setting
		public async Task<SelectResponse<SourceSetting>> GetSettingAsync(SelectRequest request,string SourceName, string value)
		{
			// The value is wrapped in % on both sides for a contains match; for example "abc"
			// becomes "%abc%".
			request.Filter(Exp.Eq(SourceSetting.Property.SourceName.ToString(), SourceName) & Exp.Like(SourceSetting.Property.Value.ToString(), "%" + value + "%")&request.Filter());
			return await GetSingleAsync<SourceSetting>(request);
		}

		[SelectMethod(ApiName = "get source settings", AppName = "platform", Description = "to get source settings", UniqueName = "ellano_platform_sources_sourcesettings", MethodName = "getsourcesettings", ModuleName = "sources", PackageName = "ellano")]
		public async Task<SelectResponse<List<SourceSetting>>> GetSettingsAsync(SelectRequest request)
		{
			return await GetListAsync<SourceSetting>(request);
		}

		[SelectMethod(ApiName = "get source settings", AppName = "platform", Description = "to get source settings", UniqueName = "ellano_platform_sources_sourcesettingsbyrefguid", MethodName = "getsourcesettings", ModuleName = "sources", PackageName = "ellano",  HasIdValue = true)]
		public async Task<SelectResponse<List<SourceSetting>>> GetSettingsAsync(SelectRequest request, string RefGuid)
		{
			// Returns every setting with this RefGuid, on top of any filter already on the
			// request.
			request.Filter(request.Filter() & Exp.Eq(SourceSetting.Property.RefGuid.ToString(), RefGuid));
			return await GetListAsync<SourceSetting>(request);
		}

		[SelectMethod(ApiName = "get source settings", AppName = "platform", Description = "to get source settings", UniqueName = "ellano_platform_sources_getsourcesetting", MethodName = "getsetting", ModuleName = "sources", PackageName = "ellano",  HasIdValue = true)]
		public async Task<SelectResponse<SourceSetting>> GetSettingAsync(SelectRequest request,long SyncSettingId)
		{
			// The SyncSettingId argument is matched against the SourceSetting id column.
			request.Filter(request.Filter() & Exp.Eq(SourceSetting.Property.SourceSettingId.ToString(), SyncSettingId));
			return await GetSingleAsync<SourceSetting>(request);
		}
		#endregion
		#region Save Source Setting
		[ActionMethod(ApiName = "save source setting", AppName = "platform", Description = "to save source setting", UniqueName = "ellano_platform_sources_savesourcesetting", MethodName = "savesourcesetting", ModuleName = "sources", PackageName = "ellano")]
		public async Task<ActionResponse<SourceSetting>> SaveSettingAsync(ActionRequest request, Ellano.Platform.Integrations.Requests.SourceSetting reqObj)
		{
			using (var requestTrans = await request.BeginTransactionAsync())
			{
				var selrequest = SelectRequest.FromRequest(request);
				SourceSettingEntity entity;
				// A SourceSettingId of 0 creates a new entity; otherwise the stored one is loaded
				// and marked as not new before its fields are replaced.
				if (reqObj.SourceSettingId == 0)
				{

					entity = new SourceSettingEntity();
					entity.__IsNewEntity = true;
				}
				else
				{

					entity = await _repository.GetAsync<SourceSettingEntity>(selrequest, reqObj.SourceSettingId);
					entity.__IsNewEntity = false;
				}
				entity.RefSourceId = reqObj.RefSourceId;
				entity.RefGuid = reqObj.RefGuid;
				entity.Value = reqObj.Value;
				entity.InstalledAppId = reqObj.InstalledAppId;
				entity.RefId = reqObj.RefId;
				entity.DocTypeId = reqObj.DocTypeId;
				entity.DocPropertyId = reqObj.DocPropertyId;
				var result = await _repository.SaveAsync<SourceSettingEntity>(request, entity);

				entity = result.Result;
				// The response holds only the saved id, not the other fields of the setting.
				SourceSetting SourceSettingInfo = new SourceSetting();
				SourceSettingInfo.SourceSettingId = entity.__Id;
				if (requestTrans.StartedLocal)
					await request.CommitTransactionAsync();

				return ActionResponse<SourceSetting>.CreateSuccessResponse("Source saved successfully.", SourceSettingInfo);

			}
		}
		#endregion

		#region Sync
		// Get Sync setting
		public async Task<SelectResponse<SyncSetting>> GetSyncSettingAsync(SelectRequest request, string SourceName, string Value)
		{
			// This overload replaces the request's existing filter instead of combining with it,
			// and passes Value to Like without adding wildcards.
			request.Filter(Exp.Eq(SyncSetting.Property.SourceName.ToString(), SourceName) & Exp.Like(SyncSetting.Property.Value.ToString(), Value));

			return await GetSingleAsync<SyncSetting>(request);
		}
		public async Task<SelectResponse<SyncSetting>> GetSyncSettingAsync(SelectRequest request, long SourceId, string Value)
		{
			// Matches by source id and exact value, and also replaces any filter already on the
			// request.
			request.Filter(Exp.Eq(SyncSetting.Property.RefSourceId.ToString(), SourceId) & Exp.Eq(SyncSetting.Property.Value.ToString(), Value));

			return await GetSingleAsync<SyncSetting>(request);
		}


		public async Task<SelectResponse<SyncSetting>> GetSyncSettingAsync(SelectRequest request, string RefGuid)
		{
			// Looks up the sync setting by RefGuid alone, discarding any earlier filter on the
			// request.
			request.Filter(Exp.Eq(SyncSetting.Property.RefGuid.ToString(), RefGuid));

			return await GetSingleAsync<SyncSetting>(request);
		}

		#endregion
	}
}
