/*
 * Looks up data API endpoint records and method providers, and serves most lookups as endpoints
 * through the SelectMethod and DeleteMethod attributes. Each query method reads the caller's
 * current filter from request.Filter(), ANDs its own conditions onto it and writes the result back
 * before calling the base GetSingleAsync or GetListAsync. The request object is therefore changed
 * by each call. Deletion runs in a request transaction and also clears the endpoint's cache entry
 * and its entries in the shared _urlList. The autocomplete methods page their query and return one
 * "No Data found" option with value "0" when nothing matches.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using threading = System.Threading;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.DataSources.Infos;
using Ellano.Dependency;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Analytics.Infos;
using System.Text.Json;
using Ellano.Platform.DataSources.Attributes;

namespace Ellano.Platform.DataSources.Managers
{
	internal partial class DataApiManager : BaseManager, IDataApiManager
	{
		private static bool _isAlreadyExecuting = false;
		/// <summary>
		/// Finds the single endpoint whose route parts, request type, id flag and parameter names
		/// all match. The parameter-name slots are matched exactly, so an endpoint is found only
		/// for the same set of names in the same order.
		/// </summary>
		public async Task<SelectResponse<DataApi>> GetDataApiAsync(SelectRequest request, string PackageName, string AppName, string ModuleName, string MethodName, IDictionary<string, object> Parameters, int RequestTypeId, bool HasIdvalue)
		{
			var exp = request.Filter();
			exp = exp & Exp.EqString(DataApi.Property.PackageName.ToString(), PackageName)
					  & Exp.EqString(DataApi.Property.AppName.ToString(), AppName)
					  & Exp.EqString(DataApi.Property.ModuleName.ToString(), ModuleName)
					  & Exp.EqString(DataApi.Property.MethodName.ToString(), MethodName)
					  & Exp.Eq(DataApi.Property.RequestTypeId.ToString(), RequestTypeId)
					  & Exp.Eq(DataApi.Property.HasIdvalue.ToString(), HasIdvalue);
			// Dictionary keys fill paramname1, paramname2, and so on in enumeration order. For
			// example, Parameters {id, term} gives paramname1 = "id" and paramname2 = "term", and
			// the loop below then requires paramname3 through paramname8 to be "".
			var len = 0;
			if (Parameters != null)
			{
				foreach (var x in Parameters.Keys)
				{
					len++;
					exp = exp & Exp.EqString("paramname" + len, x);
				}
			}
			// Requires every unused slot up to eight to be empty, so an endpoint with extra stored
			// parameters does not match a call that supplies fewer. When Parameters is null, all
			// eight slots must be empty.
			for (int i = len + 1; i <= 8; i++)
			{
				exp = exp & Exp.EqString("paramname" + i, "");
			}
			request.Filter(exp);
			return await base.GetSingleAsync<DataApi>(request);
		}

		/// <summary>
		/// Looks up by primary key. GetDataApiExecutionDataAsync and DeleteAsync call it to load
		/// the row they work on.
		/// </summary>
		[SelectMethod(ApiName = "Get DataApi",
			PackageName = "ellano",
			AppName = "platform",
			ModuleName = "dataapis",
			MethodName = "get",
			Description = "To get dataapi by id",
			UniqueName = "ellano_platform_dataapis_getdataapi",
			HasIdValue = true)]
		public async Task<SelectResponse<DataApi>> GetDataApiAsync(SelectRequest request, long DataApiId)
		{
			var exp = request.Filter();
			exp = exp & Exp.Eq(DataApi.Property.DataApiId.ToString(), DataApiId);
			request.Filter(exp);
			return await base.GetSingleAsync<DataApi>(request);
		}

		[SelectMethod(ApiName = "Get DataApi Execution Data",
			PackageName = "ellano",
			AppName = "platform",
			ModuleName = "dataapis",
			MethodName = "getdataapiexecutiondata",
			Description = "To get dataapiexecutiondata by id",
			UniqueName = "ellano_platform_dataapis_getdataapiexecutiondata",
			HasIdValue = true)]
		public async Task<SelectResponse<DataApi>> GetDataApiExecutionDataAsync(SelectRequest request, long DataApiId)
		{
			var formManager = DependencyConfig.Resolve<IFormManager>();
			var reportManager = DependencyConfig.Resolve<IReportManager>();
			var exp = request.Filter();
			// The same request, now carrying the id filter, is used for this lookup.
			var dataApiResult = await GetDataApiAsync(request, DataApiId);
			if (dataApiResult.Result == null)
			{
				// A missing row returns an error response rather than an empty success.
				return SelectResponse<DataApi>.CreateErrorResponse("Error", "No Data Found");
			}
			var dataApiInfo = dataApiResult.Result;
			// ExecutionTypeId 3 treats IdValue as a form id and copies the form's name and unique
			// id onto the result. Values 2 and 6 treat it as a report id. Any other type returns
			// the row without these extra fields.
			if (dataApiInfo.ExecutionTypeId is 3)
			{
				var formInfo = await formManager.GetFormAsync(request, Convert.ToInt64(dataApiInfo.IdValue));
				if (formInfo.Result != null)
				{
					dataApiInfo.FormName = formInfo.Result.FormName;
					dataApiInfo.FormUniqueId = formInfo.Result.FormUniqueId;
				}
			}
			else if (dataApiInfo.ExecutionTypeId is 2 or
				   6)
			{
				var reportInfo = await reportManager.GetReportAsync(request, Convert.ToInt64(dataApiInfo.IdValue));
				if (reportInfo.Result != null)
				{
					dataApiInfo.ReportName = reportInfo.Result.ReportName;
					dataApiInfo.ReportUniqueId = reportInfo.Result.UniqueId;
				}
			}
			dataApiResult.Result = dataApiInfo;
			return dataApiResult;
		}

		[SelectMethod(ApiName = "Get DataApis",
			PackageName = "ellano",
			AppName = "platform",
			ModuleName = "dataapis",
			MethodName = "get",
			Description = "To get all dataapis",
			UniqueName = "ellano_platform_dataapis_getdataapis")]
		public async Task<SelectResponse<List<DataApi>>> GetDataApisAsync(SelectRequest request)
		{
			return await base.GetListAsync<DataApi>(request);
		}

		/// <summary>
		/// Lists the endpoints that belong to one installed app.
		/// </summary>
		public async Task<SelectResponse<List<DataApi>>> GetDataApisAsync(SelectRequest request, long InstalledAppId)
		{
			var exp = request.Filter();
			exp = exp & Exp.Eq(DataApi.Property.InstalledAppId.ToString(), InstalledAppId);
			request.Filter(exp);
			return await base.GetListAsync<DataApi>(request);
		}

		/// <summary>
		/// Matches on UniqueId, the column that holds the endpoint's unique name.
		/// </summary>
		public async Task<SelectResponse<DataApi>> GetDataApiAsync(SelectRequest request, string UniqueId)
		{
			var exp = request.Filter();
			exp = exp & Exp.Eq(DataApi.Property.UniqueId.ToString(), UniqueId);
			request.Filter(exp);
			return await base.GetSingleAsync<DataApi>(request);
		}

		[DeleteMethod(ApiName = "Delete DataApi",
			PackageName = "ellano",
			AppName = "platform",
			ModuleName = "dataapis",
			MethodName = "delete",
			ParamName1 = "id",
			Description = "To delete dataapi by id",
			UniqueName = "ellano_platform_dataapis_deletedataapis")]
		public async Task<ActionResponse> DeleteAsync(ActionRequest request, long Id)
		{
			// Commits only if this call started the transaction. When the caller already holds
			// one, the commit is left to the caller, and an early return disposes the scope
			// without committing.
			using var requestTrans = await request.BeginTransactionAsync();
			var selectRequest = SelectRequest.FromRequest(request);
			var info = await GetDataApiAsync(selectRequest, Id);
			// System-generated rows (IsDefault) cannot be deleted. When no row is found, the
			// delete still goes ahead with the given id.
			if (info.Result != null && info.Result.IsDefault)
			{
				return ActionResponse.CreateErrorResponse("1", "Error: It is System generated DataApi");
			}
			await _repository.DeleteAsync<Entities.DataApiEntity>(request, Id);
			// The cache is cleared inside the transaction, before the commit, so stale entries are
			// gone even if the caller commits later.
			RemoveCachedDataApi(request, Id);

			if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
			return ActionResponse.CreateSuccessResponse("Deleted", null);
		}

		/// <summary>
		/// Drops the endpoint's cached call data and URL entries, so the next call reads the stored row.
		/// </summary>
		private void RemoveCachedDataApi(Request request, long DataApiId)
		{
			// Requests without an identity use tenant 0, so the cache key and URL entries match
			// the ones stored under that tenant.
			var tenantId = request.Identity != null ? request.Identity.TenantId : 0;
			_cacheHelper.Remove(new CacheKey { Id = DataApiId.ToString(), UniqueKey = Resources.Variables.CacheUniqueKey, TenantId = tenantId });
			// _urlList is shared across calls, so removal happens under a lock on the list itself.
			lock (_urlList) _urlList.RemoveAll(a => a.DataApiId == DataApiId && a.TenantId == tenantId);
		}

		[SelectMethod(ApiName = "Get MethodProvider",
			PackageName = "ellano",
			AppName = "platform",
			ModuleName = "dataapis",
			MethodName = "getmethodprovider",
			Description = "To get method provider by id",
			UniqueName = "ellano_platform_dataapis_getmethodprovider",
			ParamName1 = "methodproviderid")]
		public async Task<SelectResponse<MethodProvider>> GetMethodProviderApiAsync(SelectRequest request, long MethodProviderId)
		{
			return await GetMethodProviderAsync(request, MethodProviderId);
		}

		[SelectMethod(ApiName = "Get MethodProviders",
			ParamName1 = "systemname",
			PackageName = "ellano",
			AppName = "platform",
			ModuleName = "dataapis",
			MethodName = "getmethodproviders",
			Description = "To get all method providers using systemname",
			UniqueName = "ellano_platform_dataapis_getmethodproviders")]
		public async Task<SelectResponse<List<MethodProvider>>> GetMethodProvidersApiAsync(SelectRequest request, string SystemName)
		{
			return await GetMethodProvidersAsync(request, SystemName);
		}

		[SelectMethod(ApiName = "Get Method Providers AutoComplete",
			 AppName = "platform",
			 Description = "To Get method providers",
			 UniqueName = "ellano_platform_dataapis_getmethodproviderautocomplete",
			 MethodName = "methodproviderautocomplete",
			 ModuleName = "dataapis",
			 PackageName = "ellano",
			 ParamName1 = "systemname",
			 ParamName2 = "term",
			 ParamName3 = "authtoken")]
		public async Task<SelectResponse<List<Option>>> MethodProviderAutoCompleteApiAsync(SelectRequest srequest, string systemname, string term, string authtoken)
		{
			return await MethodProviderAutoCompleteAsync(srequest, systemname, term, authtoken);
		}

		public async Task<SelectResponse<MethodProvider>> GetMethodProviderAsync(SelectRequest request, long MethodProviderId)
		{
			var exp = request.Filter();
			exp = exp & Exp.Eq(MethodProvider.Property.MethodProviderId.ToString(), MethodProviderId);
			request.Filter(exp);
			return await base.GetSingleAsync<MethodProvider>(request);
		}

		/// <summary>
		/// Looks up a provider by its UniqueId column rather than by primary key.
		/// </summary>
		public async Task<SelectResponse<MethodProvider>> GetMethodProviderAsync(SelectRequest request, string UniqueId)
		{
			var exp = request.Filter();
			exp = exp & Exp.Eq(MethodProvider.Property.UniqueId.ToString(), UniqueId);
			request.Filter(exp);
			return await base.GetSingleAsync<MethodProvider>(request);
		}

		public async Task<SelectResponse<List<MethodProvider>>> GetMethodProvidersAsync(SelectRequest request, string SystemName)
		{
			var exp = request.Filter();
			exp = exp & Exp.Eq(MethodProvider.Property.SystemName.ToString(), SystemName);
			request.Filter(exp);
			return await base.GetListAsync<MethodProvider>(request);
		}

		[SelectMethod(ApiName = "Get MethodProviders",
				 ParamName1 = "systemname",
				 ParamName2 = "requesttypeid",
				 PackageName = "ellano",
				 AppName = "platform",
				 ModuleName = "dataapis",
				 MethodName = "getmethodproviders",
				 Description = "To get all method providers using systemname and requesttypeid",
				 UniqueName = "ellano_platform_dataapis_getmethodprovidersbyrequesttypeid")]
		public async Task<SelectResponse<List<MethodProvider>>> GetMethodProvidersAsync(SelectRequest request, string SystemName, int RequestTypeId)
		{
			var exp = request.Filter();
			// Requires both the system name and the request type to match.
			exp = exp & Exp.And(Exp.Eq(MethodProvider.Property.SystemName.ToString(), SystemName), Exp.Eq(MethodProvider.Property.RequestTypeId.ToString(), RequestTypeId));
			request.Filter(exp);
			return await base.GetListAsync<MethodProvider>(request);
		}

		public async Task<SelectResponse<List<Option>>> MethodProviderAutoCompleteAsync(SelectRequest srequest, string systemname, string term, string authtoken)
		{
			// The literal text "undefined" is treated like an empty term, so no name filter is
			// added.
			if (!string.IsNullOrEmpty(term) && term != "undefined")
			{
				var exp = srequest.Filter();
				exp = exp & Exp.Like(MethodProvider.Property.MethodName.ToString(), term);
				srequest.Filter(exp);
			}
			// Applies paging (0, 10) so that only a small page of providers feeds the option list.
			srequest.SetPaging(0, 10);
			var data = await GetMethodProvidersAsync(srequest, systemname);
			var methodInfo = data.Result;
			foreach (var method in methodInfo)
			{
				// ParamTypes holds a JSON object of parameter names. It is rewritten in memory to
				// a comma-separated list of the keys, e.g. {"id":"long","name":"string"} becomes
				// "id,name,", then "id,name" after trimming.
				var json = method.ParamTypes == null ? null : JsonHelper.DeserializeJson(method.ParamTypes, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
				method.ParamTypes = "";
				if (json != null)
				{
					foreach (var jsonData in json.Keys)
					{
						method.ParamTypes = method.ParamTypes + jsonData + ",";
					}
				}
				// A comma exists only when at least one key was appended, so an empty ParamTypes
				// is never trimmed.
				if (method.ParamTypes.Contains(','))
				{
					method.ParamTypes = method.ParamTypes.Remove(method.ParamTypes.Length - 1, 1);
				}
			}
			var options = new List<Option>();

			// Each option's label reads like a signature, e.g. "get(id,name)", and its value is
			// the provider id as a string.
			if (data.Result.Count > 0)
				options = methodInfo.Select(obj => new Option(obj.MethodName + "(" + obj.ParamTypes + ")", obj.MethodProviderId.ToString())).ToList();
			else
				options.Add(new Option("No Data found", "0"));

			return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
		}

		[SelectMethod(ApiName = "get method providers autocomplete by requesttypeid",
			 AppName = "platform",
			 Description = "to get method providers by requesttypeid",
			 UniqueName = "ellano_platform_dataapis_getmethodprovidersautocompletebyrequesttypeid",
			 MethodName = "methodproviderautocompletebyrequesttype",
			 ModuleName = "dataapis",
			 PackageName = "ellano",
			 ParamName1 = "requesttypeid",
			 ParamName2 = "systemname",
			 ParamName3 = "term",
			ParamName4 = "authtoken")]
		public async Task<SelectResponse<List<Option>>> MethodProviderAutoCompleteByRequestTypeAsync(SelectRequest srequest, int requesttypeid, string systemname, string term, string authtoken)
		{
			// Adds the request-type condition to the filter, then reuses the general autocomplete,
			// which may also add the term condition.
			var exp = srequest.Filter();
			exp = exp & Exp.Eq(MethodProvider.Property.RequestTypeId.ToString(), requesttypeid);
			srequest.Filter(exp);
			return await MethodProviderAutoCompleteAsync(srequest, systemname, term, authtoken);
		}
		
		[SelectMethod(ApiName = "Get Managers",
			 PackageName = "ellano",
			 AppName = "platform",
			 ModuleName = "dataapis",
			 MethodName = "getmanagers",
			 Description = "To get all managers using systemname",
			 UniqueName = "ellano_platform_dataapis_getmanagers")]
		public async Task<SelectResponse<List<string>>> GetManagersAsync(SelectRequest request)
		{
			var list = new List<string>();
			// Runs a DISTINCT query on the system-name column of the provider table, giving one
			// entry per manager.
			var sqlQuery = new Select("ellanodatasources_methodproviders")
							.Columns(MethodProvider.Property.SystemName.ToString()).Distinct();
			var dt = await base.GetDataTableAsync(request, sqlQuery, null);
			var name = "";
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				name = dt.Rows[i][MethodProvider.Property.SystemName.ToString()].ToString();
				list.Add(name);
			}
			return new SelectResponse<List<string>>() { Result = list};
		}

		[SelectMethod(ApiName = "Get Managers AutoComplete",
			 AppName = "platform",
			 Description = "To Get managers",
			 UniqueName = "ellano_platform_dataapis_getmanagerautocomplete",
			 MethodName = "managerautocomplete",
			 ModuleName = "dataapis",
			 PackageName = "ellano",
			 ParamName1 = "term",
			 ParamName2 = "authtoken")]
		public async Task<SelectResponse<List<Option>>> ManagerAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
		{
			var exp = srequest.Filter();
			// Matches the term against SystemName with Like, and skips this when the term is empty
			// or "undefined".
			if (!string.IsNullOrEmpty(term) && term != "undefined") exp = exp & Exp.Like(MethodProvider.Property.SystemName.ToString(), term);
			srequest.Filter(exp);
			// Paging is applied to provider rows before Distinct, so fewer than ten distinct
			// managers can come back.
			srequest.SetPaging(0, 10);
			var managers = await base.GetListAsync<MethodProvider>(srequest);
			var data = managers.Result.Select(a => a.SystemName).Distinct();
			var options = new List<Option>();
			if (managers.Result.Count > 0)
				options = data.Select(obj => new Option(obj, obj)).ToList();
			else
				options.Add(new Option("No Data found", "0"));
			// Shortens each label to its last dotted segment before any comma. For example,
			// "A.B.FooManager, Asm" becomes "FooManager", while the value keeps the full name. "No
			// Data found" contains no dot, so it stays as it is.
			foreach (var item in options)
			{
				var systemName = item.label.Split(',');
				var text = systemName[0].Split('.');
				item.label = text[text.Length - 1];
			}

			return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
		}

		public async Task<ActionResponse> RefreshDataApisAsync(ActionRequest request)
		{
			// Refreshes every class found by reflection that implements IManager, one at a time,
			// passing each class's assembly-qualified name.
			var managers = _reflectionHelper.FindClassesOfType<IManager>(true);
			IEnumerable<string> errors = new List<string>();
			foreach (var manager in managers)
			{
				var result = await RefreshDataApisAsync(request, manager.AssemblyQualifiedName);
				// Errors from every manager are gathered, so one failure does not stop the rest.
				// The response is an error if any manager reported errors.
				if (result.Status == ResponseStatus.Error)
					errors = errors.Concat(result.Errors);
			}
			if (errors.ToList().Count == 0) return ActionResponse.CreateSuccessResponse("Refreshed");
			return ActionResponse.CreateErrorResponse("Refreshed", errors);
		}

		[SelectMethod(ApiName = "Get IManager AutoComplete",
			 AppName = "platform",
			 Description = "To IManager AutoComplete",
			 UniqueName = "ellano_platform_dataapis_getimanagerautocomplete",
			 MethodName = "imanagerautocomplete",
			 ModuleName = "dataapis",
			 PackageName = "ellano",
			 ParamName1 = "term",
			 ParamName2 = "authtoken")]
		public SelectResponse<List<Option>> IManagerAutoComplete(SelectRequest srequest,string term, string authtoken)
		{
			// Runs synchronously because it only reflects over the loaded types and makes no
			// database call.
			var result = _reflectionHelper.FindClassesOfType<IManager>(true);
			if (!string.IsNullOrEmpty(term) && term != "undefined")
			{
				// Matches the term case-insensitively anywhere in the full type name.
				result = result.Where(obj => obj.FullName.Contains(term,StringComparison.OrdinalIgnoreCase)).ToList();
			}
			var options = new List<Option>();
			if (result.ToList().Count > 0)
				options = result.Select(obj => new Option(obj.FullName, obj.FullName, obj.AssemblyQualifiedName)).ToList();
			else
				options.Add(new Option("No Data found", "0"));

			return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
		}
	}
}
