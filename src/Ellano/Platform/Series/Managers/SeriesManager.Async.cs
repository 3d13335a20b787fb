/*
 * Manages numbering series and their date-ranged formats, and turns a format template into a
 * series code. Most read methods build an Exp condition, AND it with any filter already on the
 * request, write the result back with Filter(...), and call GetSingleAsync or GetListAsync, so a
 * reused request keeps every filter added to it. Writes go through _repository inside request
 * transactions, and they commit or roll back only when the scope reports StartedLocal. Codes are
 * made by filling {{DD}}, {{MM}}, {{YYYY}}, {{YY}} and {{SN}} in a format's template.
 * GetTempNextNumberAsync previews the next code without storing it, ProcessSeriesCodeAsync
 * computes it under a process-wide lock and saves the new LastNumber, and GenerateSeriesCodeAsync
 * only queues a SeriesItem under a GUID reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellano.Core;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Providers;
using Ellano.Platform.Entities;
using Ellano.Platform.Objects;
using Ellano.Platform.Series.Infos;
using Ellano.Platform.Series.Requests;
using Ellano.Platform.Series.Entities;
using Ellano.Platform.Series.Localization;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Core.Helpers;
using Nito.AsyncEx;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Series.Providers;
using System.Security.Cryptography;
using System.Text;

namespace Ellano.Platform.Series.Managers
{
	/// <summary>
	/// The public methods change the SelectRequest they are given: each one writes its own
	/// condition into it. Pass a fresh request, as the write methods do with
	/// SelectRequest.FromRequest, when the caller's filter must not pick up extra conditions.
	/// </summary>
	public class SeriesManager : BaseManager_Ext, ISeriesManager
	{
	/// <summary>
	/// Builds autocomplete options (text = SeriesName, value = SeriesId) from the series the
	/// request selects. The app-key and installed-app conditions are added only when both ids are
	/// non-zero. An empty result still returns one option, "No Data found" with value "0", so
	/// TotalRecords is 1 in that case, and callers must treat "0" as no selection.
	/// </summary>
	[SelectMethod(ApiName = "Get Series For App", AppName = "platform", Description = "Get Series", UniqueName = "ellano_navigation_series_getseries", MethodName = "SeriesAutocomplete", ModuleName = "apps", PackageName = "ellano", ParamName1 = "AppKeyId", ParamName2 = "InstalledAppId")]
	public async Task<SelectResponse<List<Core.Helpers.AutoComplete.Option>>> SeriesAutocompleteAsync(SelectRequest srequest,long AppKeyId,long InstalledAppId)
    {
		List<Forms.Infos.AutoCompleteProperty> model = new List<Forms.Infos.AutoCompleteProperty>();
		
		// Both ids must be set for scoping. For example, AppKeyId 5 with InstalledAppId 0 adds
		// nothing, and the query runs on whatever filter the request already carries.
		if (InstalledAppId != 0 && AppKeyId != 0)
        {
            var appKeyFilterExp = Exp.Eq(Platform.Series.Infos.Series.Property.AppKeyId.ToString(), AppKeyId);
            appKeyFilterExp &= Exp.Eq(Platform.Series.Infos.Series.Property.InstalledAppId.ToString(), InstalledAppId);
            // Keeps any filter the caller put on the request and narrows it. When the request has
            // no filter, the app conditions stand alone.
            appKeyFilterExp = srequest.Filter() == null ? appKeyFilterExp : srequest.Filter() & appKeyFilterExp;
            srequest.Filter(appKeyFilterExp);
        }

        // The list overload of GetSeriesAsync passes the request through unchanged, so the filter
        // written just above is the one that is run.
        var data = await GetSeriesAsync(srequest);
        List<Core.Helpers.AutoComplete.Option> options = new List<Core.Helpers.AutoComplete.Option>();
        if (data.Result.Count > 0)
            options = data.Result.Select(obj => new Core.Helpers.AutoComplete.Option(obj.SeriesName, obj.SeriesId.ToString())).ToList();
        else
            options.Add(new Core.Helpers.AutoComplete.Option("No Data found", "0"));
        
        // TotalRecords counts the options built here from the returned rows, not a separate
        // database total.
        SelectResponse<List<Core.Helpers.AutoComplete.Option>> dr = new SelectResponse<List<Core.Helpers.AutoComplete.Option>>()
        {
            Result = options,
            TotalRecords = options.Count
        };
        
        return dr;
	}
    /// <summary>
    /// Returns one series, narrowing the request's current filter to the given installed app and to
    /// rows whose StatusId equals the integer value of RowStatus.Active.
    /// </summary>
    public async Task<SelectResponse<Platform.Series.Infos.Series>> GetActiveSeriesAsync(SelectRequest request, long InstalledAppId)
    {


        var exp = request.Filter();

        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.InstalledAppId.ToString(), InstalledAppId);
        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.StatusId.ToString(), (int)Platform.Data.RowStatus.Active);

        // The narrowed filter is stored back on the caller's request before the single-row read.
        request.Filter(exp);

        return await GetSingleAsync<Platform.Series.Infos.Series>(request);

    }
    /// <summary>
    /// Lists the active series of an installed app. The installed-app record is looked up first,
    /// and when it exists its AppKeyId replaces the one passed in. For example, a passed 7 becomes
    /// 12 when the record holds 12, and stays 7 when the lookup returns no result. Each row is
    /// copied into a new Series with only the listed properties set.
    /// </summary>
    [SelectMethod(ApiName = "getactiveseriesforapp", AppName = "platform", Description = "getactiveseries", UniqueName = "ellano_navigation_series_getactiveseries", MethodName = "getactiveseries", ModuleName = "apps", PackageName = "ellano", ParamName1 = "appkeyid", ParamName2 = "installedappid")]
    public async Task<SelectResponse<List<Platform.Series.Infos.Series>>> GetActiveSeriesListAsync(SelectRequest request, long AppKeyId, long InstalledAppId)
    {
        // The app manager comes from the dependency container on each call, not from a field of
        // this class.
        var appManager = DependencyConfig.Resolve<IAppManager>();
        var installedappinfo = await appManager.GetInstalledAppAsync(request, InstalledAppId);
        AppKeyId = installedappinfo.Result != null ? installedappinfo.Result.AppKeyId : AppKeyId;
        var modelList = new List<Platform.Series.Infos.Series>();


        // Starts from the caller's filter and adds installed app, app key and active status as
        // three ANDed conditions.
        var exp = request.Filter();

        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.InstalledAppId.ToString(), InstalledAppId);
        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.AppKeyId.ToString(), AppKeyId);
        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.StatusId.ToString(), (int)Platform.Data.RowStatus.Active);

        request.Filter(exp);

        var InfoList = await GetSeriesAsync(request); 
        foreach (var info in InfoList.Result)
        {
            // Only these properties are copied. Others on Series, such as IsRandom and SeriesType,
            // keep their default values in the returned objects.
            var model = new Platform.Series.Infos.Series
            {
                SeriesId = info.SeriesId,
                SeriesName = info.SeriesName,
                CreatedDate = info.CreatedDate,
                Description = info.Description,
                StatusName = info.StatusName,
                AppKeyId = info.AppKeyId,
                AppkeyUniqueId = info.AppkeyUniqueId,
                StatusId = info.StatusId,
                InstalledAppId = info.InstalledAppId,
                ManualNumbering = info.ManualNumbering,
                Companies = info.Companies,
                Branches = info.Branches
            };
            modelList.Add(model);
        }

        // The count is the number of rows copied into modelList.
        return new SelectResponse<List<Platform.Series.Infos.Series>>
        {
            Result = modelList,
            TotalRecords = modelList.Count
        };

    }
    /// <summary>
    /// Creates a series when SeriesId is 0, or loads and overwrites the existing one otherwise,
    /// then saves its formats, all in one transaction. Validation runs first, and a failure returns
    /// before anything is written. A save that comes back with __Id 0, or any failed format save,
    /// rolls back (when started here) and returns an error. On success the series is read back and
    /// returned.
    /// </summary>
    [ActionMethod(ApiName = "createseries", Description = "to create series", UniqueName = "ellano_navigation_apps_createseries", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "createseries")]
    public async Task<ActionResponse<Platform.Series.Infos.Series>> CreateSeriesAsync(ActionRequest request, CreateSeries obj)
	{
		// Commit and rollback below are guarded by StartedLocal, so when the caller already holds
		// a transaction the outer owner decides the outcome, and an early return commits nothing
		// here.
		using (var requestTrans = await request.BeginTransactionAsync())
		{
            var rrequest = SelectRequest.FromRequest(request);
            var seriesEntity = new SeriesEntity();
			var validate = await obj.ValidateAsync(request);
			if (validate.Status == ResponseStatus.Error)
			{
				return new ActionResponse<Platform.Series.Infos.Series> { Code = "1", Message = validate.Message, Status = ResponseStatus.Error };
			}
			if (obj.SeriesId == 0)
			{
				// A new series with no CreateSeriesFormat gets a default one. That makes the
				// format branch run, so a new series saves at least one format unless the caller
				// sends a non-null but empty SeriesFormats list.
				seriesEntity.__IsNewEntity = true;
                if (obj.CreateSeriesFormat == null)
				{
					obj.CreateSeriesFormat = new CreateSeriesFormat();
				}
			}
			else
			{
				// Loads the stored series in the request's context. Every property assigned below
				// then overwrites the stored value.
				seriesEntity = await _repository.GetAsync<SeriesEntity>(rrequest, obj.SeriesId);
			}
			seriesEntity.SeriesName = obj.SeriesName;
			seriesEntity.Description = obj.Description;
			seriesEntity.AppKeyId = obj.AppKeyId;
			seriesEntity.InstalledAppId = obj.InstalledAppId;
			seriesEntity.ManualNumbering = obj.ManualNumbering;
			seriesEntity.Companies = obj.Companies;
			seriesEntity.Branches = obj.Branches;
            seriesEntity.IsRandom = obj.IsRandom;
            seriesEntity.SeriesType = obj.SeriesType;
            // RemoteId is written only when non-empty, so an update without it keeps the stored
            // remote id.
            if (!string.IsNullOrEmpty(obj.RemoteId))
            {
                seriesEntity.remoteid = obj.RemoteId;
            }
			// SaveAsync returns the saved entity, and its __Id is the series id given to every
			// format below.
			var data = await _repository.SaveAsync(request, seriesEntity);
			seriesEntity = data.Result;
            // An id of 0 after saving is treated as a failed save, and the series is not kept when
            // this scope owns the transaction.
            if (seriesEntity.__Id == 0)
            {
                if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();
                return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse(code: "1", message: "Series not saved properly.");
            }
            if (obj.CreateSeriesFormat != null || (obj.SeriesFormats !=null && obj.SeriesFormats.Count>0))
            {
                var seriesformatinfo = new SelectResponse<List<Platform.Series.Infos.SeriesFormat>>();
                if (seriesEntity.__Id != 0)
                {
                    seriesformatinfo =
                        await GetSeriesFormatsAsync(rrequest, seriesEntity.__Id);
                }
                // A single CreateSeriesFormat is used only when SeriesFormats is null. When both
                // are given, the list wins and CreateSeriesFormat is overwritten in the loop.
                if (obj.SeriesFormats == null && obj.CreateSeriesFormat != null)
                {
                    obj.SeriesFormats = new List<CreateSeriesFormat>();
                    obj.SeriesFormats.Add(obj.CreateSeriesFormat);
                }
                foreach (var seriesFormat in obj.SeriesFormats)
                {
                    
                    // CreateSeriesFormat is reassigned to each list item in turn, so after the
                    // loop it holds the last one.
                    obj.CreateSeriesFormat = seriesFormat;
                    // SeriesFormatId is always 0, so every listed format is saved as a new row,
                    // also when an existing series is updated. FromDate and ToDate are cut to
                    // midnight, for example 14:30 becomes 00:00 on the same day, to match how
                    // SaveSeriesFormatAsync stores dates.
                    var SeriesFormatRequest = new Platform.Series.Requests.SeriesFormat
                    {
                        LastNumber = obj.CreateSeriesFormat.LastNumber,
                        StartingNumber = obj.CreateSeriesFormat.StartingNumber,
                        SeriesId = seriesEntity.__Id,
                        NumberSize = obj.CreateSeriesFormat.NumberSize,
                        NumberPrefix = obj.CreateSeriesFormat.NumberPrefix,
                        FromDate = new DateTime(obj.CreateSeriesFormat.FromDate.Year, obj.CreateSeriesFormat.FromDate.Month, obj.CreateSeriesFormat.FromDate.Day, 0, 0, 0),
                        ToDate = new DateTime(obj.CreateSeriesFormat.ToDate.Year, obj.CreateSeriesFormat.ToDate.Month, obj.CreateSeriesFormat.ToDate.Day, 0, 0, 0),
                        IsToDateUndefined = obj.CreateSeriesFormat.IsToDateUndefined,
                        SeriesFormatName = obj.CreateSeriesFormat.SeriesFormat,
                        SeriesFormatId = 0

                    };


                    // SaveSeriesFormatAsync runs its own validation and opens its own transaction
                    // scope on the same request, committing only when that scope reports
                    // StartedLocal.
                    var SeriesFormatData = await SaveSeriesFormatAsync(request, SeriesFormatRequest);
                    // The first failing format stops the loop. The series row and any formats
                    // saved so far are rolled back when this method started the transaction, and
                    // the format's Errors are returned to the caller.
                    if (SeriesFormatData.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse(message: "Series Format saving failed", errors: SeriesFormatData.Errors);
                    }
                }

            }
            // Commits only after the series and every format have been saved.
            if (requestTrans.StartedLocal)
                await request.CommitTransactionAsync();
            // Reads the series back through a fresh request, so the response holds the row as
            // GetSeriesAsync returns it rather than the saved entity.
            var selectRequest = SelectRequest.FromRequest(request);
			var seriesInfo = await GetSeriesAsync(selectRequest, seriesEntity.__Id);
			return ActionResponse<Platform.Series.Infos.Series>.CreateSuccessResponse("Series saved successfully", seriesInfo.Result);
		}
	}

	/// <summary>
	/// Updates only SeriesName, Description, InstalledAppId, Companies and Branches of an existing
	/// series. AppKeyId, ManualNumbering, IsRandom, SeriesType and the formats keep their stored
	/// values. No validation runs. Success returns a null result, and a saved id of 0 returns the
	/// localized error.
	/// </summary>
	[ActionMethod(ApiName = "updateseries", Description = "to update series", UniqueName = "ellano_navigation_apps_updateseries", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "updateseries")]
	public async Task<ActionResponse<Platform.Series.Infos.Series>> UpdateSeriesAsync(ActionRequest request, UpdateSeries obj)
    {

		SeriesEntity seriesEntity;
		
		using (var requestTrans = await request.BeginTransactionAsync())
		{
			var srequest = SelectRequest.FromRequest(request);
			// The series must exist, because its properties are assigned right after loading.
			seriesEntity = await _repository.GetAsync<SeriesEntity>(srequest, obj.SeriesId);
			seriesEntity.SeriesName = obj.SeriesName;
			seriesEntity.Description = obj.Description;
			seriesEntity.InstalledAppId = obj.InstalledAppId;

			seriesEntity.Companies = obj.Companies;
			seriesEntity.Branches = obj.Branches;
			var result = await _repository.SaveAsync(request, seriesEntity);
			seriesEntity = result.Result;
			if (requestTrans.StartedLocal)
				await request.CommitTransactionAsync();
		}
		// Checked after the transaction scope has closed, using the entity returned by SaveAsync.
		if (seriesEntity.__Id != 0)
		{
			return ActionResponse<Platform.Series.Infos.Series>.CreateSuccessResponse(message: "Series update successfully", result: null);
		}
		return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse(code: "1", message: Platform.Series.Localization.Series.Error);
	}

    /// <summary>
    /// Returns one series by id, ANDed with any filter already on selectReq. Callers in this class
    /// pass a request created by SelectRequest.FromRequest so earlier conditions do not narrow the
    /// lookup.
    /// </summary>
    [SelectMethod(ApiName = "get series", Description = "Get series based on seriesid", UniqueName = "ellano_platform_apps_getseriesbyid", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "getseries", ParamName1 = "seriesid")]
	public async Task<SelectResponse<Platform.Series.Infos.Series>> GetSeriesAsync(SelectRequest selectReq, long SeriesId)
	{
		var exp = Platform.Series.Infos.Series.Property.SeriesId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.SeriesId.ToString(), SeriesId);
		
		exp = (selectReq.Filter() == null ? exp : (selectReq.Filter() & exp));
		
		selectReq.Filter(exp);
		return await GetSingleAsync<Platform.Series.Infos.Series>(selectReq);
	}
	/// <summary>
	/// Lists the series of one app key, combined with the request's existing filter.
	/// </summary>
	public async Task<SelectResponse<List<Platform.Series.Infos.Series>>> GetSeriesbyAppkeyAsync(SelectRequest request,long AppkeyId)
    {
        var exp = Platform.Series.Infos.Series.Property.AppKeyId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.AppKeyId.ToString(), AppkeyId);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetListAsync<Platform.Series.Infos.Series>(request);
    }
    /// <summary>
    /// Returns one series matching both the app key and the exact SeriesName.
    /// </summary>
    public async Task<SelectResponse<Platform.Series.Infos.Series>> GetSeriesAsync(SelectRequest request, long AppkeyId, string SeriesName)
    {
        var exp = Platform.Series.Infos.Series.Property.AppKeyId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.AppKeyId.ToString(), AppkeyId);
        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.SeriesName.ToString(), SeriesName);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetSingleAsync<Platform.Series.Infos.Series>(request);
    }
    /// <summary>
    /// Get the individual series based on the given appkeyuniqueid and series name including repository filters
    /// </summary>
    /// <param name="request">SelectRequest</param>
    /// <param name="AppkeyUniqueId">AppkeyUniqueId</param>
    /// <param name="SeriesName">SeriesName</param>
    public async Task<SelectResponse<Platform.Series.Infos.Series>> GetSeriesAsync(SelectRequest request, string AppkeyUniqueId, string SeriesName)
    {
        // Both conditions are plain equality: the exact series name, and the app key's unique id
        // rather than its numeric AppKeyId.
        var exp = Platform.Series.Infos.Series.Property.SeriesName.ToString()
            == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.SeriesName.ToString(), SeriesName);
        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.AppkeyUniqueId.ToString(), AppkeyUniqueId);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetSingleAsync<Platform.Series.Infos.Series>(request);
    }
    /// <summary>
    /// Get all the series based on the given request
    /// </summary>
    /// <param name="request">SelectRequest</param>
    public async Task<SelectResponse<List<Platform.Series.Infos.Series>>> GetSeriesAsync(SelectRequest request)
    {
        // Runs the request exactly as given. SeriesAutocompleteAsync, GetActiveSeriesListAsync and
        // GetSeriesListAsync set their filter and sort first and then call this overload.
        return await GetListAsync<Platform.Series.Infos.Series>(request);
    }
    /// <summary>
    /// Get all the series based on the given AppkeyUniqueId including repository filters
    /// </summary>
    /// <param name="request">SelectRequest</param>
    /// <param name="AppkeyUniqueId">AppkeyUniqueId</param>
    public async Task<SelectResponse<List<Platform.Series.Infos.Series>>> GetSeriesAsync(SelectRequest request, string AppkeyUniqueId)
    {
        // Lists every series whose AppkeyUniqueId equals the given string, within the request's
        // existing filter.
        var exp = Platform.Series.Infos.Series.Property.AppkeyUniqueId.ToString()
            == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.AppkeyUniqueId.ToString(), AppkeyUniqueId);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetListAsync<Platform.Series.Infos.Series>(request);
    }
    /// <summary>
    /// Returns one series for the given AppProviderUniqueId, combined with the request's existing
    /// filter.
    /// </summary>
    public async Task<SelectResponse<Platform.Series.Infos.Series>> GetSeriesByAppProviderAsync(SelectRequest request, string AppProviderUniqueId)
    {
        var exp = Platform.Series.Infos.Series.Property.AppProviderUniqueId.ToString()
            == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.AppProviderUniqueId.ToString(), AppProviderUniqueId);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetSingleAsync<Platform.Series.Infos.Series>(request);
    }
    /// <summary>
    /// Calls DeleteAsync for the series id and reports success without inspecting its return value.
    /// This method deletes no series formats itself.
    /// </summary>
    public async Task<ActionResponse> DeleteSeriesAsync(ActionRequest request, long SeriesId)
	{
		await _repository.DeleteAsync<SeriesEntity>(request, SeriesId);
		return ActionResponse.CreateSuccessResponse("Series deleted successfully");
	}
	/// <summary>
	/// Get the list of series based on the given installedappid including repository filters
	/// </summary>
	/// <param name="request">SelectRequest</param>
	/// <param name="InstalledAppId">InstalledAppId</param>
	public async Task<SelectResponse<List<Platform.Series.Infos.Series>>> GetSeriesByInstallAppIdAsync(SelectRequest request, long InstalledAppId)
	{
		// Lists the series of one installed app, combined with the request's existing filter.
		var exp = Platform.Series.Infos.Series.Property.InstalledAppId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.InstalledAppId.ToString(), InstalledAppId);
		exp = (request.Filter() == null ? exp : (request.Filter() & exp));
		request.Filter(exp);
		return await GetListAsync<Platform.Series.Infos.Series>(request);
	}
    /// <summary>
    /// Get the individual series based on the given installedappid and AppKeyId including repository filters
    /// </summary>
    /// <param name="request">SelectRequest</param>
    /// <param name="InstalledAppId">InstalledAppId</param>
    /// <param name="AppKeyId">AppKeyId</param>
    public async Task<SelectResponse<Platform.Series.Infos.Series>> GetSeriesByInstallAppIdandAppKeyidAsync(SelectRequest request, long InstalledAppId, long AppKeyId)
    {
        // Returns one series matching both the installed app and the app key.
        var exp = Platform.Series.Infos.Series.Property.InstalledAppId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.InstalledAppId.ToString(), InstalledAppId);
        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.AppKeyId.ToString(), AppKeyId);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetSingleAsync<Platform.Series.Infos.Series>(request);
    }

    /// <summary>
    /// Returns one series by installed app and exact name. An AppKeyId of 0 drops the app-key
    /// condition: for example, (installed 3, key 0, "Sales") matches "Sales" under installed app 3
    /// for any app key.
    /// </summary>
    public async Task<SelectResponse<Platform.Series.Infos.Series>> GetSeriesAsync(SelectRequest request, long InstalledAppId, long AppKeyId, string seriesname)
    {
        var exp = Platform.Series.Infos.Series.Property.InstalledAppId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.Series.Property.InstalledAppId.ToString(), InstalledAppId);
        if (AppKeyId != 0)
            exp &= Exp.Eq(Platform.Series.Infos.Series.Property.AppKeyId.ToString(), AppKeyId);
        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.SeriesName.ToString(), seriesname);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetSingleAsync<Platform.Series.Infos.Series>(request);
    }

    /// <summary>
    /// Lists every series of an installed app and app key, active or not. The app key is looked up
    /// from the installed app only when 0 is passed. Rows are ordered by status id ascending, then
    /// newest created first within each status.
    /// </summary>
    [SelectMethod(ApiName = "get SeriesList", AppName = "platform", Description = "get series based on installedappid and AppKeyId", UniqueName = "ellano_platform_apps_series_GetSeriesList", PackageName = "ellano", MethodName = "getserieslist", ModuleName = "apps", ParamName1 = "appKeyid", ParamName2 = "installedappid")]
    public async Task<SelectResponse<List<Platform.Series.Infos.Series>>> GetSeriesListAsync(SelectRequest request, long AppKeyId, long InstalledAppId)
    {
        var appManager = DependencyConfig.Resolve<IAppManager>();
        if (AppKeyId == 0)
        {
            var installedappinfo = await appManager.GetInstalledAppAsync(request, InstalledAppId);
            // When no installed-app record is found, AppKeyId stays 0 and the filter then requires
            // AppKeyId = 0.
            AppKeyId = installedappinfo.Result != null ? installedappinfo.Result.AppKeyId : AppKeyId;
        }
        var modelList = new List<Platform.Series.Infos.Series>();


        var exp = request.Filter();

        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.InstalledAppId.ToString(), InstalledAppId);
        exp &= Exp.Eq(Platform.Series.Infos.Series.Property.AppKeyId.ToString(), AppKeyId);

        request.Filter(exp);
        // Sorting is set on the request before the list call, so GetSeriesAsync runs with this
        // order.
        request.SortBy(new SortList { new Sort("statusid", SortOrder.Asc), new Sort("createddate", SortOrder.Desc) });
        return await GetSeriesAsync(request);

    }

    /// <summary>
    /// Computes and stores the next code in a single pass. It reads matching formats and the series
    /// row through raw SELECTs returned as JSON, builds the code from the chosen format, and, for
    /// sequential series, writes the new LastNumber back. Series with ManualNumbering get an empty
    /// code and the counter is not touched.
    /// </summary>
    public async Task<ActionResponse<Platform.Series.Infos.Series>> GenerateSeriesCodeAsync_old(ActionRequest arequest, long SeriesId, DateTime? TransactionDate)
    {
        await Task.Delay(0);
        var result = new Platform.Series.Infos.Series();
        var srequest = SelectRequest.FromRequest(arequest);
        // Restricts formats to this series, and the date window below is ANDed onto it.
        var seriesFormatFilter = Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), SeriesId);

        // A format matches when FromDate <= date <= ToDate, or when IsToDateUndefined is true. The
        // OR covers the whole range test, so an open-ended format matches any date, even one
        // before its FromDate.
        if (TransactionDate != null && TransactionDate != DateTime.MinValue)
            seriesFormatFilter &=
                Exp.Or(
                    Exp.And(Exp.Le(Platform.Series.Infos.SeriesFormat.Property.FromDate.ToString(), TransactionDate),
                        Exp.Ge(Platform.Series.Infos.SeriesFormat.Property.ToDate.ToString(), TransactionDate)),
                    Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.IsToDateUndefined.ToString(), true));

        
        // Reads all columns of the format table. The filter and sort set on srequest go with this
        // query into GetJsonAsync.
        var seriesFormatSql = new Select().AllColumns().From("ellano_seriesformats");
        // Ascending seriesformatid makes the lowest-id matching format come first.
        srequest.SortBy(new SortList { new Sort("seriesformatid", SortOrder.Asc) });

        var options = new SelectOptions
        {
            DefaultSort = "seriesid",
            Parameters = null,
            Query = seriesFormatSql.ToString(),
            __TableName = ""
        };
        srequest.Filter(seriesFormatFilter);

        var seriesFormatJson = await GetJsonAsync(srequest, "", options);
        // No JSON data means no format of this series matched the date, which is reported as an
        // expired series.
        if (string.IsNullOrEmpty(seriesFormatJson.Result.Data))
        {
            return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "Series is Expired");
        }
        List<Platform.Series.Infos.SeriesFormat> seriesFormatsList = seriesFormatJson.Result.Data.DeserializeJson<List<Platform.Series.Infos.SeriesFormat>>();
        if (seriesFormatsList == null)
        {
            return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "Series Format Does Not Exist");
        }
        // Uses the first match, except when several match: then the first one with a defined
        // ToDate is used. For example, open-ended format 3 and month-bounded format 7 both match,
        // and 7 wins.
        var seriesFormatInfo = seriesFormatsList.FirstOrDefault();
        if(seriesFormatsList.Count > 1)
        {
            var toDateExistsSeries = seriesFormatsList.Where(x => !x.IsToDateUndefined).ToList();
            if (toDateExistsSeries.Count > 0)
            {
                seriesFormatInfo = toDateExistsSeries.FirstOrDefault();
            }
        }

        // The second query reads the series row itself, with srequest given a new sort and only
        // the series-id condition.
        var seriesSql = new Select().AllColumns().From("ellano_series");
        
        var seriesFilter = Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), SeriesId);

        srequest.SortBy(new SortList { new Sort("seriesid", SortOrder.Asc) });

        var seriesoptions = new SelectOptions
        {
            DefaultSort = "seriesid",
            Parameters = null,
            Query = seriesSql.ToString(),
            __TableName = ""
        };
        // Filter receives only the series condition, so the date window from the format query is
        // not part of this filter.
        srequest.Filter(seriesFilter);

        var seriesJson = await GetJsonAsync(srequest, "", seriesoptions);
        var seriesInfo = seriesJson.Result.Data.DeserializeJson<List<Platform.Series.Infos.Series>>().FirstOrDefault(); 

        // A manual-numbering series gets an empty SeriesCode with a success status, and LastNumber
        // is left unchanged.
        if (seriesInfo.ManualNumbering)
        {
            result.SeriesCode = string.Empty;
            return ActionResponse<Platform.Series.Infos.Series>.CreateSuccessResponse("SeriesCode Not Generated As It Is ManualNumbering.", result);
        }
        bool IsRandom = false;
        int SeriesType=0;
        string seriesstring = "";
        if (  seriesInfo != null)
        {
            IsRandom = seriesInfo.IsRandom;
            SeriesType = seriesInfo.SeriesType;
        }


        var dateString = "";
        var monthString = "";
        var yearString = "";
        string shortyear = "";
        // Without a transaction date, the date tokens come from the current UTC time.
        var generatorDate = DateTime.UtcNow;
        if (TransactionDate != null) generatorDate = TransactionDate.Value;
        var format = seriesFormatInfo.seriesformat;
        // Each date part is formatted only if its token occurs in the template. A token that is
        // absent has nothing to replace, so an empty value does no harm.
        if (format.Contains("{{DD}}"))
        {
            dateString = generatorDate.ToString("dd");
        }

        if (format.Contains("{{MM}}"))
        {
            monthString = generatorDate.ToString("MM");
        }

        if (format.Contains("{{YYYY}}"))
        {
            yearString = generatorDate.ToString("yyyy");
        }
        if (format.Contains("{{YY}}"))
        {
            shortyear = generatorDate.ToString("yy");
        }

        var currentPrefix = "";
        var prefixLength = currentPrefix.Length;
        // NumberSize -1 is treated like 0, which means no padding.
        var autogenerateSize = seriesFormatInfo.NumberSize == -1 ? 0 : seriesFormatInfo.NumberSize;
        var number = 0;
        string numberstring = "";
        string newNumber = "";
        if (!IsRandom)
        {
            // The next number is LastNumber + 1 once the counter has reached StartingNumber,
            // otherwise StartingNumber. For example, StartingNumber 100 with LastNumber 99 gives
            // 100, and the next call, with LastNumber now 100, gives 101.
            if (seriesFormatInfo.LastNumber >= seriesFormatInfo.StartingNumber)
                number = Convert.ToInt32(seriesFormatInfo.LastNumber) + 1;
            else
                number = seriesFormatInfo.StartingNumber;

            // Pads on the left with the first character of NumberPrefix, which must then be
            // non-empty. For example, 42 with size 5 and prefix "0" gives "00042". PadLeft never
            // truncates, so 123456 with size 5 stays "123456".
            if (autogenerateSize != 0)
                numberstring = number.ToString().PadLeft(autogenerateSize, seriesFormatInfo.NumberPrefix.ToCharArray()[0]);
            else
                numberstring = number.ToString();
            // Fills every token in one chain. For example, "INV-{{MM}}-{{SN}}" in month 03 with
            // number string "00042" gives "INV-03-00042".
            newNumber = format.Replace("{{MM}}", monthString).Replace("{{YYYY}}", yearString)
                .Replace("{{DD}}", dateString).Replace("{{SN}}", numberstring).Replace("{{YY}}", shortyear);

            // Stores the number just issued as LastNumber of the chosen format, so the following
            // call computes that value + 1.
            var sql = "update Ellano_SeriesFormats set LastNumber=" + number.ToString() + " where seriesformatid =" + seriesFormatInfo.SeriesFormatId.ToString();
            
            var seriesFormatResult = await ExecuteAsync(srequest, sql);
        }
        else
        {
            // The random path neither reads nor writes LastNumber. {{SN}} is filled with a fresh
            // GenerateRandomSeries string of the padded size and the series' SeriesType.
            seriesstring= GenerateRandomSeries(autogenerateSize, SeriesType);
            newNumber = format.Replace("{{MM}}", monthString).Replace("{{YYYY}}", yearString)
                .Replace("{{DD}}", dateString).Replace("{{SN}}", seriesstring).Replace("{{YY}}", shortyear);
            

        }
        
        // newNumber is empty only when the template is empty, or when it holds only tokens that
        // come out empty, such as a lone {{SN}} on the random path with size 0.
        if (string.IsNullOrEmpty(newNumber))
        {
            return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "SeriesCode Generation Failed");
        }

        // The result is a new Series whose only populated value is SeriesCode.
        result.SeriesCode = newNumber;
        return ActionResponse<Platform.Series.Infos.Series>.CreateSuccessResponse("SeriesCode Generated Successfully.", result);
    
    }

    /// <summary>
    /// Previews the next code with the same format choice and number rule as the generating
    /// methods, but writes nothing. Repeated calls on a sequential series therefore return the same
    /// code until LastNumber is advanced. On the random path every call returns a different string.
    /// ManualNumbering is not consulted here.
    /// </summary>
    [SelectMethod(ApiName = "get seriestempnumber", Description = "Get seriestempnumber based on seriesid and transactiondate", UniqueName = "ellano_platform_series_seriestempnumber", PackageName = "ellano", AppName = "platform", ModuleName = "series", MethodName = "tempnextnumber", ParamName1 = "seriesid", ParamName2 = "transactiondate")]
    public async Task<SelectResponse<Platform.Series.Infos.Series>> GetTempNextNumberAsync(SelectRequest srequest, long SeriesId, DateTime? TransactionDate)
    {
        var result = new Platform.Series.Infos.Series();
        // The format filter and date window are built the same way as in
        // GenerateSeriesCodeAsync_old, including the OR that lets open-ended formats match any
        // date.
        var seriesFormatFilter = Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), SeriesId);

        if (TransactionDate != null && TransactionDate != DateTime.MinValue)
            seriesFormatFilter &=
                Exp.Or(
                    Exp.And(Exp.Le(Platform.Series.Infos.SeriesFormat.Property.FromDate.ToString(), TransactionDate),
                        Exp.Ge(Platform.Series.Infos.SeriesFormat.Property.ToDate.ToString(), TransactionDate)),
                    Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.IsToDateUndefined.ToString(), true));

        var seriesFormatSql = new Select().AllColumns().From("ellano_seriesformats");
        srequest.SortBy(new SortList { new Sort("seriesformatid", SortOrder.Asc) });

        var options = new SelectOptions
        {
            DefaultSort = "seriesid",
            Parameters = null,
            Query = seriesFormatSql.ToString(),
            __TableName = ""
        };
        srequest.Filter(seriesFormatFilter);

        // An empty JSON payload means no format of this series covers the transaction date.
        var seriesFormatJson = await GetJsonAsync(srequest, "", options);
        if (string.IsNullOrEmpty(seriesFormatJson.Result.Data))
        {
            return SelectResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "Series is Expired");
        }
        List<Platform.Series.Infos.SeriesFormat> seriesFormatsList = seriesFormatJson.Result.Data.DeserializeJson<List<Platform.Series.Infos.SeriesFormat>>();
        if (seriesFormatsList == null)
        {
            return SelectResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "Series Format Does Not Exist");
        }
        // Same choice as the code generators: a matching format with a defined ToDate is preferred
        // over open-ended ones, otherwise the lowest seriesformatid wins.
        var seriesFormatInfo = seriesFormatsList.FirstOrDefault();
        if (seriesFormatsList.Count > 1)
        {
            var toDateExistsSeries = seriesFormatsList.Where(x => !x.IsToDateUndefined).ToList();
            if (toDateExistsSeries.Count > 0)
            {
                seriesFormatInfo = toDateExistsSeries.FirstOrDefault();
            }
        }

        var seriesSql = new Select().AllColumns().From("ellano_series");

        var seriesFilter = Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), SeriesId);

        srequest.SortBy(new SortList { new Sort("seriesid", SortOrder.Asc) });

        var seriesoptions = new SelectOptions
        {
            DefaultSort = "seriesid",
            Parameters = null,
            Query = seriesSql.ToString(),
            __TableName = ""
        };
        srequest.Filter(seriesFilter);

        var seriesJson = await GetJsonAsync(srequest, "", seriesoptions);
        // The series row supplies IsRandom and SeriesType. If no row is found, the preview falls
        // back to sequential numbering with type 0.
        var seriesInfo = seriesJson.Result.Data.DeserializeJson<List<Platform.Series.Infos.Series>>().FirstOrDefault();
        bool IsRandom = false;
        var SeriesType = 0;
        var seriesstring = "";
        if (seriesInfo != null)
        {
            IsRandom = seriesInfo.IsRandom;
            SeriesType = seriesInfo.SeriesType;
        }

        var dateString = "";
        var monthString = "";
        var yearString = "";
        string shortyear = "";
        var generatorDate = DateTime.UtcNow;
        if (TransactionDate != null) generatorDate = TransactionDate.Value;
        var format = seriesFormatInfo.seriesformat;
        if (format.Contains("{{DD}}"))
        {
            dateString = generatorDate.ToString("dd");
        }

        if (format.Contains("{{MM}}"))
        {
            monthString = generatorDate.ToString("MM");
        }

        if (format.Contains("{{YYYY}}"))
        {
            yearString = generatorDate.ToString("yyyy");
        }
        if (format.Contains("{{YY}}"))
        {
            shortyear = generatorDate.ToString("yy");
        }

        var currentPrefix = "";
        var prefixLength = currentPrefix.Length;
        // Uses the same size rule as when codes are issued, so the previewed width matches the
        // stored code.
        var autogenerateSize = seriesFormatInfo.NumberSize == -1 ? 0 : seriesFormatInfo.NumberSize;
        var number = 0;
        string numberstring = "";
        string newNumber = "";
        // The next number comes from the stored counter, but no UPDATE follows on this path, so
        // the counter stays where it was.
        if (!IsRandom)
        {
            if (seriesFormatInfo.LastNumber >= seriesFormatInfo.StartingNumber)
                number = Convert.ToInt32(seriesFormatInfo.LastNumber) + 1;
            else
                number = seriesFormatInfo.StartingNumber;

            if (autogenerateSize != 0)
                numberstring = number.ToString().PadLeft(autogenerateSize, seriesFormatInfo.NumberPrefix.ToCharArray()[0]);
            else
                numberstring = number.ToString();
            newNumber = format.Replace("{{MM}}", monthString).Replace("{{YYYY}}", yearString)
                .Replace("{{DD}}", dateString).Replace("{{SN}}", numberstring).Replace("{{YY}}", shortyear);

            
        }
        else
        {
            // A random preview cannot predict the code that will later be issued, because each
            // call draws new random characters.
            seriesstring = GenerateRandomSeries(autogenerateSize, SeriesType);
            newNumber = format.Replace("{{MM}}", monthString).Replace("{{YYYY}}", yearString)
                .Replace("{{DD}}", dateString).Replace("{{SN}}", seriesstring).Replace("{{YY}}", shortyear);


        }

        if (string.IsNullOrEmpty(newNumber))
        {
            return SelectResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "SeriesCode Generation Failed");
        }

        result.SeriesCode = newNumber;
        // Returned as a one-record SelectResponse carrying only SeriesCode.
        return SelectResponse<Platform.Series.Infos.Series>.CreateSuccessResponse("SeriesCode Generated Successfully.", result, 1);
    }

    /// <summary>
    /// Checks that the series exists, is active, and has at least one format covering the
    /// transaction date, but issues no number. It queues a SeriesItem holding the target table and
    /// column, the series, the date and a new GUID, and returns that GUID as SeriesCode with
    /// SeriesFormatId 0. The GUID in the response and the item's RefId link the two.
    /// </summary>
    public async Task<ActionResponse<Platform.Series.Infos.GeneratedSeries>> GenerateSeriesCodeAsync(ActionRequest arequest, GenerateSeries series)
    {
        var result = new Platform.Series.Infos.Series();
        var srequest = SelectRequest.FromRequest(arequest);
        var seriesRes = await GetSeriesAsync(srequest, series.SeriesId);
        if (seriesRes.Result == null)
            return ActionResponse<Platform.Series.Infos.GeneratedSeries>.CreateErrorResponse("1", "Series Does Not Exist");
        // Only series whose StatusId equals RowStatus.Active can be queued. Any other status
        // returns an error that names the series.
        if(seriesRes.Result.StatusId != (int)Platform.Data.RowStatus.Active)
            return ActionResponse<Platform.Series.Infos.GeneratedSeries>.CreateErrorResponse("1", "Series : "+ 
                seriesRes.Result.SeriesName + " is InActive, Need to reconfigure the series");
        var seriesFormatFilter = Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), series.SeriesId);

        if (series.TransactionDate != null && series.TransactionDate != DateTime.MinValue)
        {
            // Cuts the date to midnight because stored FromDate and ToDate are midnight values: a
            // 10:00 transaction on the ToDate day becomes 00:00 and still satisfies ToDate >=
            // date. The truncated value also goes into the queued item.
            series.TransactionDate = new DateTime(series.TransactionDate.Value.Year, series.TransactionDate.Value.Month, series.TransactionDate.Value.Day);
            seriesFormatFilter &=
                 Exp.Or(
                     Exp.And(Exp.Le(Platform.Series.Infos.SeriesFormat.Property.FromDate.ToString(), series.TransactionDate),
                         Exp.Ge(Platform.Series.Infos.SeriesFormat.Property.ToDate.ToString(), series.TransactionDate)),
                     Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.IsToDateUndefined.ToString(), true));

        }

        srequest.SortBy(new SortList { new Sort("seriesformatid", SortOrder.Asc) });
        if (seriesFormatFilter != null)
            srequest.Filter(seriesFormatFilter);
        var seriesFormatRes = await GetSeriesFormatBySeriesIdAsync(srequest, seriesRes.Result.SeriesId);

        // Used only as an existence check. Which format later serves the item is not decided here.
        if (seriesFormatRes.Result == null || seriesFormatRes.Result.Count == 0)
            return ActionResponse<Platform.Series.Infos.GeneratedSeries>.CreateErrorResponse("1", "Series : " +
                        seriesRes.Result.SeriesName + " has Expired/Series Format Does Not Exist");

        var refId = Guid.NewGuid().ToString();
        // The item is added with the incoming ActionRequest.
        SeriesQueue.Add(arequest, new SeriesItem
        {
            ColumnName = series.SeriesColumnName,
            RefId = refId,
            SeriesId = series.SeriesId,
            TableName = series.TableName,
            TransactionDate = series.TransactionDate
        });
        // Code "0" with Success status. The result carries the GUID, not a formatted code.
        return new ActionResponse<Platform.Series.Infos.GeneratedSeries>
        {
            Code = "0",
            Status = ResponseStatus.Success,
            Result = new Platform.Series.Infos.GeneratedSeries { SeriesId = series.SeriesId, SeriesCode = refId, SeriesFormatId = 0 }
        };
    }

    private static readonly object seriesNumberLock = new object();
    /// <summary>
    /// Static, so one lock is shared by every SeriesManager instance in the process. It orders
    /// callers only within that process.
    /// </summary>
    private static readonly AsyncLock _asyncLock = new AsyncLock();
    /// <summary>
    /// Issues the next code: it checks the series, narrows formats to the transaction date, and
    /// then, under _asyncLock, reads the formats, picks one, builds the code and stores the new
    /// LastNumber. It returns an error when the series is missing or inactive, when no format
    /// matches, or when the built code is empty.
    /// </summary>
    public async Task<ActionResponse<Platform.Series.Infos.Series>> ProcessSeriesCodeAsync(ActionRequest arequest, long SeriesId, DateTime? TransactionDate)
    {
        var result = new Platform.Series.Infos.Series();
        var srequest = SelectRequest.FromRequest(arequest);

        var seriesRes = await GetSeriesAsync(srequest, SeriesId);
        if (seriesRes.Result == null)
            return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "Series Does Not Exist");
        if (seriesRes.Result !=null && seriesRes.Result.StatusId != (int)Platform.Data.RowStatus.Active)
            return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "Series : " +
                seriesRes.Result.SeriesName + " is InActive, Need to reconfigure the series");
        
        var seriesInfo = seriesRes.Result;

        Exp seriesFormatFilter = null;

        if (TransactionDate != null && TransactionDate!=DateTime.MinValue)
        {            
            // Truncated to midnight for the same reason as in GenerateSeriesCodeAsync: stored
            // format dates carry no time, and this keeps the ToDate day inclusive.
            TransactionDate = new DateTime(TransactionDate.Value.Year, TransactionDate.Value.Month, TransactionDate.Value.Day);
            seriesFormatFilter  &=
                Exp.Or(
                    Exp.And(Exp.Le(Platform.Series.Infos.SeriesFormat.Property.FromDate.ToString(), TransactionDate),
                        Exp.Ge(Platform.Series.Infos.SeriesFormat.Property.ToDate.ToString(), TransactionDate)),
                    Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.IsToDateUndefined.ToString(), true));
        }
        srequest.SortBy(new SortList { new Sort("seriesformatid", SortOrder.Asc) });
        // The date window is put on the request only when a transaction date was given. Without
        // one, every format of the series is a candidate.
        if (seriesFormatFilter != null)
            srequest.Filter(seriesFormatFilter);

        // All date parts are computed whether or not their tokens appear. A missing token simply
        // has nothing to replace, so the output is the same.
        var generatorDate = DateTime.UtcNow;
        if (TransactionDate != null) generatorDate = TransactionDate.Value;
        var dateString = generatorDate.ToString("dd");
        var monthString = generatorDate.ToString("MM");
        var yearString = generatorDate.ToString("yyyy");
        string shortyear = generatorDate.ToString("yy");
        string newNumber = ""; 
        try
        {
            // The lock spans reading LastNumber through writing the new value. For example, two
            // calls that both find LastNumber 41 cannot both issue 42: the second one waits and
            // reads 42, then issues 43.
            using (await _asyncLock.LockAsync())
            {
                
                // GetSeriesFormatsAsync ANDs the series id onto the date window already on
                // srequest.
                var seriesFormatRes = await GetSeriesFormatsAsync(srequest, SeriesId);
                var seriesFormatInfos = seriesFormatRes.Result;

                // Returning inside the using releases the lock on the way out.
                if (seriesFormatInfos == null || seriesFormatInfos.Count == 0)
                    return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "Series : " +
                         seriesRes.Result.SeriesName + " has Expired/Series Format Does Not Exist");
                
                bool IsRandom = false;
                var SeriesType = 0;
                
                if (seriesInfo != null)
                {
                    IsRandom = seriesInfo.IsRandom;
                    SeriesType = seriesInfo.SeriesType;
                }
                // The formats come back sorted by seriesformatid ascending (750). As in the preview,
                // one with a defined ToDate wins over open-ended ones, else the first match is used.
                var seriesFormatInfo = seriesFormatInfos[0];
                if (seriesFormatInfos.Count > 1)
                {
                    var toDateExistsFormat = seriesFormatInfos.FirstOrDefault(x => !x.IsToDateUndefined);
                    if (toDateExistsFormat != null)
                        seriesFormatInfo = toDateExistsFormat;
                }
                var format = seriesFormatInfo.seriesformat;
                
                
                
                // NumberSize -1 is treated as 0, which means no padding.
                var autogenerateSize = seriesFormatInfo.NumberSize == -1 ? 0 : seriesFormatInfo.NumberSize;
                var number = 0;
                string numberstring = "";
                if (!IsRandom)
                {
                    // Same rule as the other generators: LastNumber + 1 once LastNumber has
                    // reached StartingNumber, otherwise StartingNumber.
                    if (seriesFormatInfo.LastNumber >= seriesFormatInfo.StartingNumber)
                        number = Convert.ToInt32(seriesFormatInfo.LastNumber) + 1;
                    else
                        number = seriesFormatInfo.StartingNumber;
                    // A non-zero size requires a non-empty NumberPrefix, because its first
                    // character is the padding character.
                    if (autogenerateSize != 0)
                        numberstring = number.ToString().PadLeft(autogenerateSize, seriesFormatInfo.NumberPrefix.ToCharArray()[0]);
                    else
                        numberstring = number.ToString();
                    newNumber = format.Replace("{{MM}}", monthString).Replace("{{YYYY}}", yearString)
                        .Replace("{{DD}}", dateString).Replace("{{SN}}", numberstring).Replace("{{YY}}", shortyear);
                    // The issued number becomes the format's LastNumber while the lock is still
                    // held, so the next caller reads the updated value.
                    var sql = "update Ellano_SeriesFormats set LastNumber=" + number.ToString() + " where seriesformatid=" + seriesFormatInfo.SeriesFormatId.ToString();
                    await ExecuteAsync(srequest, sql);

                }
                else
                {
                    // Random codes do not advance LastNumber and are not compared with earlier
                    // codes here.
                    var seriesstring = GenerateRandomSeries(autogenerateSize, SeriesType);
                    newNumber = format.Replace("{{MM}}", monthString).Replace("{{YYYY}}", yearString)
                        .Replace("{{DD}}", dateString).Replace("{{SN}}", seriesstring).Replace("{{YY}}", shortyear);
                }
                if (string.IsNullOrEmpty(newNumber))
                {
                    return ActionResponse<Platform.Series.Infos.Series>.CreateErrorResponse("1", "SeriesCode Generation Failed for series : " + seriesRes.Result.SeriesName);
                }
            }
        }
        finally
        {
        }
        // Set only after the lock is released. The result is a new Series carrying only
        // SeriesCode.
        result.SeriesCode = newNumber;
        return ActionResponse<Platform.Series.Infos.Series>.CreateSuccessResponse("SeriesCode Generated Successfully.", result);

    }
    /// <summary>
    /// Renders a template from a given serial number with the same token rules as the generators.
    /// Callers must pass 0 for an unpadded number: a negative numberSize reaches PadLeft, which
    /// throws ArgumentOutOfRangeException. For example, ("No{{SN}}", 7, date, 3, '0') gives
    /// "No007".
    /// </summary>
    private string getFormattedSeriesCode(string format, int serialNumber, DateTime? TransactionDate, int numberSize, char Prefix)
    {
        var generatorDate = DateTime.UtcNow;
        if (TransactionDate != null) generatorDate = TransactionDate.Value;
        var dateString = generatorDate.ToString("dd");
        var monthString = generatorDate.ToString("MM");
        var yearString = generatorDate.ToString("yyyy");
        string shortyear = generatorDate.ToString("yy");
        string numberstring = serialNumber.ToString();

        if(numberSize != 0)
                numberstring = serialNumber.ToString().PadLeft(numberSize, Prefix);
        string newNumber = format.Replace("{{MM}}", monthString).Replace("{{YYYY}}", yearString)
            .Replace("{{DD}}", dateString).Replace("{{SN}}", numberstring).Replace("{{YY}}", shortyear);

        return newNumber;
    }
    /// <summary>
    /// Queues a SeriesItem under a new GUID, like GenerateSeriesCodeAsync, but skips the series and
    /// format checks. TransactionDate must be non-null, because .Value is read without a check. The
    /// returned Series carries only the GUID as SeriesCode.
    /// </summary>
    private ActionResponse<Platform.Series.Infos.Series> GenerateTempSeriesCode(ActionRequest request, long SeriesId, DateTime? TransactionDate, string Tablename, string ColumnName)
    {
        var refId = Guid.NewGuid().ToString();
        var seriesItem = new SeriesItem()
        {
            SeriesId = SeriesId,
            TransactionDate = TransactionDate.Value,
            TableName = Tablename,
            ColumnName = ColumnName,
            RefId = refId
        };
        SeriesQueue.Add(request, seriesItem);
        var info = new Platform.Series.Infos.Series { SeriesCode = refId };
        return ActionResponse<Platform.Series.Infos.Series>.CreateSuccessResponse("200", info);
    }

    #region Random Series

    /// <summary>
    /// Saves a random-series row. With a non-zero RandomSeriesId, only applieddate and seriesstatus
    /// are updated. With 0, a new code of SeriesLength characters and type SeriesType is generated,
    /// checked against stored codes, and inserted with statusid InActive. A duplicate code returns
    /// a Success response with the message "Duplicate Series Generated" and a null result, without
    /// inserting or retrying, so callers must read the message.
    /// </summary>
    public async Task<ActionResponse<Platform.Series.Infos.RandomSeries>> SaveRandomSeriesAsync(ActionRequest request, Platform.Series.Requests.RandomSeries obj)
    {
        long pkid = 0;
        using (var requestTrans = await request.BeginTransactionAsync())
        {
            // Shares the request's transaction and identity, so the duplicate check below reads
            // inside the same transaction as the insert.
            SelectRequest sRequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
            pkid = obj.RandomSeriesId;

            if (pkid != 0)
            {

                var update = new Ellano.Data.Sql.Update("ellano_randomseries");
                var parameters = new Dictionary<string, object>();

                parameters.Add("applieddate", obj.AppliedDate);
                parameters.Add("seriesstatus", obj.SeriesStatus);


                // Builds an UPDATE of the two columns from the dictionary, limited to the row with
                // this randomseriesid.
                update.Values(parameters).Where(Exp.Eq("randomseriesid", obj.RandomSeriesId));
                var response = await _repository.ExecuteAsync(request, update);

            }
            else
            {
                var isNewEntity = true;
                // Describes the table, its identity key and auditing for the dictionary-based
                // SaveAsync overload, which is used because no entity class is involved here.
                var options = new Ellano.Platform.Data.EntityOptions()
                {
                    Id = obj.RandomSeriesId,
                    IsIdentity = true,
                    IsNewEntity = isNewEntity,
                    TableName = "ellano_randomseries",
                    PkColumn = "randomseriesid",
                    IsExcludeFromAudit = false
                };
                var parameters = new Dictionary<string, object>();
                if (isNewEntity)
                {

                    parameters.Add("__IsNewEntity", isNewEntity);
                    parameters.Add("__Id", obj.RandomSeriesId);
                }
                // New random codes are always stored with the InActive status, whatever the
                // request holds.
                parameters.Add("statusid", (int)Data.RowStatus.InActive);
                var seriesCode = GenerateRandomSeries(obj.SeriesLength, (int)obj.SeriesType);
               // Looks up the freshly generated code by exact match before inserting it.
               var chkDuplicates= await GetRandomSeriesAsync(sRequest, seriesCode);
                if (chkDuplicates.Result != null)
                {
                    return ActionResponse<Platform.Series.Infos.RandomSeries>.CreateSuccessResponse("Duplicate Series Generated", null);
                }
                parameters.Add("randomseriescode", seriesCode);            
                parameters.Add("applieddate", obj.AppliedDate);
                parameters.Add("seriesstatus", obj.SeriesStatus);
                parameters.Add("serieslength", obj.SeriesLength);

                // The save returns a dictionary, and the new key is read from "_Id" (single
                // underscore), which differs from the "__Id" parameter passed in.
                var response = await _repository.SaveAsync(request, options, parameters);
                var result = response.Result as IDictionary<string, object>;
                var pid = Convert.ToInt64(result["_Id"]);
                pkid = pid;
            }
            if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
        }
        // On the update path pkid is the caller's id, so success is reported whenever an id was
        // supplied, without checking the rows affected.
        if (pkid != 0)
            return ActionResponse<Platform.Series.Infos.RandomSeries>.CreateSuccessResponse("Random Series Generated Sucessfully.", null);
        else
            return ActionResponse<Platform.Series.Infos.RandomSeries>.CreateErrorResponse("1", "Failed in generating series");
    }
    /// <summary>
    /// Lists random-series rows with this id, combined with the request's existing filter.
    /// </summary>
    public async Task<SelectResponse<List<Platform.Series.Infos.RandomSeries>>> GetRandomSeriesAsync(SelectRequest request, long randomSeriesId)
    {
        var exp = Platform.Series.Infos.RandomSeries.Property.RandomSeriesId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.RandomSeries.Property.RandomSeriesId.ToString(), randomSeriesId);

        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetListAsync<Platform.Series.Infos.RandomSeries>(request);
    }
    /// <summary>
    /// Returns the row whose code equals the given string. SaveRandomSeriesAsync uses it as the
    /// duplicate check.
    /// </summary>
    public async Task<SelectResponse<Platform.Series.Infos.RandomSeries>> GetRandomSeriesAsync(SelectRequest request, string randomSeriesCode)
    {
        var exp = Platform.Series.Infos.RandomSeries.Property.RandomSeriesCode.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.RandomSeries.Property.RandomSeriesCode.ToString(), randomSeriesCode);

        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetSingleAsync<Platform.Series.Infos.RandomSeries>(request);
    }
    /// <summary>
    /// Returns length random characters. Type 1 draws from A–Z, type 2 from the digits 1–9 (0
    /// excluded), and type 3 from a runtime string built from a GUID's hash in hex followed by
    /// letters and digits. Any other type leaves the alphabet empty: length 0 then returns "", and
    /// a larger length makes GetInt32(0) throw ArgumentOutOfRangeException.
    /// </summary>
    public static string GenerateRandomSeries(int length, int SeriesType)
    {
        var chars = "";
        if (SeriesType == 1)
            chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        else if (SeriesType == 2)
            chars = "123456789";
        else if (SeriesType == 3)
        {
            var rchars = new char[44];
            // The source string is rebuilt on every call, so its leading hex part and its total
            // length change from call to call.
            var randomString = Guid.NewGuid().ToString().GetHashCode().ToString("x").ToUpper() + "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";

            rchars = randomString.ToCharArray();
            var size = length;
            byte[] data = new byte[1];
            var crypto = new RNGCryptoServiceProvider();
            crypto.GetNonZeroBytes(data);
            size = length; // maximum number of characters to use in the data
            data = new byte[size];
            // Fills one non-zero byte (1–255) per output character from the cryptographic
            // generator.
            crypto.GetNonZeroBytes(data);
            var result = new StringBuilder(size);
            foreach (byte b in data)
            {
                // Maps each byte to an index by taking it modulo (length − 1). For example, with a
                // 44-character source the divisor is 43, so byte 50 selects index 7.
                result.Append(rchars[b % (rchars.Length - 1)]);
            }
            return result.ToString().ToUpper();
        }
        // Repeats the alphabet length times and picks one character from each copy with
        // RandomNumberGenerator.GetInt32. Every position is drawn separately and evenly: type 2
        // with length 4 could give "5831".
        return new string(Enumerable.Repeat(chars, length)
            .Select(s => s[RandomNumberGenerator.GetInt32(s.Length)]).ToArray());
    }
    #endregion
    /// <summary>
    /// Validates, then creates or updates a format. A new format stores StartingNumber and sets
    /// LastNumber one below it, so the first issued number equals StartingNumber: start 100 stores
    /// 99, and the generators then give 100. Start 0 stores 0, and the first number is 1. Both
    /// dates are cut to midnight, the format is read back after commit, and an id of 0 returns the
    /// localized error.
    /// </summary>
    [ActionMethod(ApiName = "save seriesformat", Description = "save seriesformat", UniqueName = "ellano_navigation_apps_saveseriesformat", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "saveseriesformat")]
    public async Task<ActionResponse<Platform.Series.Infos.SeriesFormat>> SaveSeriesFormatAsync(ActionRequest request, Platform.Series.Requests.SeriesFormat obj)
	{
		SeriesFormatEntity seriesFormatEntity = new SeriesFormatEntity();
		SelectResponse<Platform.Series.Infos.SeriesFormat> sinfo = new SelectResponse<Platform.Series.Infos.SeriesFormat>();
		string message = "";
		var validate = await obj.ValidateAsync(request);
		if (validate.Status == ResponseStatus.Error)
		{
			// Validation runs before any transaction is opened, so a failure writes nothing.
			return new ActionResponse<Platform.Series.Infos.SeriesFormat> { Code = "1", Message = validate.Message, Status = ResponseStatus.Error };
		}
		using (var requestTrans = await request.BeginTransactionAsync())
		{
			var srequest = SelectRequest.FromRequest(request);
			if (obj.SeriesFormatId == 0)
			{
				seriesFormatEntity.__IsNewEntity = true;
				seriesFormatEntity.StartingNumber = obj.StartingNumber;
                seriesFormatEntity.LastNumber = obj.StartingNumber == 0 ? 0 : obj.StartingNumber-1;

                message = "SeriesFormat saved succesfully";
			}
			else
			{
				seriesFormatEntity = await _repository.GetAsync<SeriesFormatEntity>(srequest, obj.SeriesFormatId);
				// On update StartingNumber itself is kept, and a non-zero value given in the
				// request resets the counter instead. For example, sending 500 sets LastNumber
				// 500, so the next code is 501 when the stored StartingNumber is 500 or less.
				// Sending 0 leaves LastNumber unchanged.
				seriesFormatEntity.LastNumber = obj.StartingNumber != 0 ? obj.StartingNumber : seriesFormatEntity.LastNumber;
                message = "SeriesFormat updated succesfully";
            }
			seriesFormatEntity.SeriesId = obj.SeriesId;
			seriesFormatEntity.SeriesFormat = obj.SeriesFormatName;
			seriesFormatEntity.NumberSize = obj.NumberSize;
			seriesFormatEntity.NumberPrefix = obj.NumberPrefix;
            // Midnight dates keep the date-window tests in the generators day-based. A time of day
            // sent here is dropped.
            seriesFormatEntity.FromDate = new DateTime(obj.FromDate.Year, obj.FromDate.Month, obj.FromDate.Day, 0,0,0);
            seriesFormatEntity.ToDate = new DateTime(obj.ToDate.Year, obj.ToDate.Month, obj.ToDate.Day, 0, 0, 0);
			seriesFormatEntity.IsToDateUndefined = obj.IsToDateUndefined;
			var result = await _repository.SaveAsync(request, seriesFormatEntity);
			seriesFormatEntity = result.Result;
			if (requestTrans.StartedLocal)
				await request.CommitTransactionAsync();
			var sRequest = SelectRequest.FromRequest(request);
			// Reads the saved format back through a fresh request after the commit, still inside
			// the using block.
			sinfo = await GetSeriesFormatAsync(sRequest, seriesFormatEntity.__Id);
		}
		if (seriesFormatEntity.__Id != 0)
		{
			return ActionResponse<Platform.Series.Infos.SeriesFormat>.CreateSuccessResponse(message, sinfo.Result);
		}
		return ActionResponse<Platform.Series.Infos.SeriesFormat>.CreateErrorResponse(code: "1", message: Platform.Series.Localization.Series.SeriesFormatError);
	}

	/// <summary>
	/// Copies every field from the request, including StartingNumber and LastNumber, with dates
	/// stored as given, time included. IsToDateUndefined is not assigned, so its stored value
	/// stays. Setting LastNumber directly moves the counter: LastNumber 41 makes the next
	/// sequential code 42, provided 41 is not below StartingNumber.
	/// </summary>
	public async Task<ActionResponse> UpdateSeriesFormatAsync(ActionRequest request, Platform.Series.Requests.SeriesFormat obj)
	{
		SeriesFormatEntity seriesFormatEntity;
		using (var requestTrans = await request.BeginTransactionAsync())
		{
			if (obj.SeriesFormatId == 0)
			{
				seriesFormatEntity = new SeriesFormatEntity();
			}
			else
			{
				var srequest = SelectRequest.FromRequest(request);
				// The format must exist, because its properties are assigned right after loading.
				seriesFormatEntity = await _repository.GetAsync<SeriesFormatEntity>(srequest, obj.SeriesFormatId);
			}
			seriesFormatEntity.StartingNumber = obj.StartingNumber;
			seriesFormatEntity.SeriesId = obj.SeriesId;
			seriesFormatEntity.SeriesFormat = obj.SeriesFormatName;
			seriesFormatEntity.NumberSize = obj.NumberSize;
			seriesFormatEntity.NumberPrefix = obj.NumberPrefix;
			seriesFormatEntity.FromDate = obj.FromDate;
			seriesFormatEntity.ToDate = obj.ToDate;
			seriesFormatEntity.LastNumber = obj.LastNumber;
			var result = await _repository.SaveAsync(request, seriesFormatEntity);
			seriesFormatEntity = result.Result;
			if (requestTrans.StartedLocal)
				await request.CommitTransactionAsync();
		}
		// Success or failure depends only on whether the save returned a non-zero id, and the
		// messages come from the localization resource.
		if (seriesFormatEntity.__Id != 0)
		{
			return ActionResponse.CreateSuccessResponse(message: Platform.Series.Localization.Series.SeriesFormatSuccess);
		}
		return ActionResponse.CreateErrorResponse(code: "1", message: Platform.Series.Localization.Series.SeriesFormatError);
	}



	/// <summary>
	/// Lists every format of one series within the request's filter. ProcessSeriesCodeAsync and
	/// CreateSeriesAsync call it, the former with the date window already on the request.
	/// </summary>
	public async Task<SelectResponse<List<Platform.Series.Infos.SeriesFormat>>> GetSeriesFormatsAsync(SelectRequest request, long SeriesId)
	{
		var exp = Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), SeriesId);
		exp = (request.Filter() == null ? exp : (request.Filter() & exp));
		request.Filter(exp);
		return await GetListAsync<Platform.Series.Infos.SeriesFormat>(request);
	}
	[SelectMethod(ApiName = "get seriesformat", Description = "Get seriesformat", UniqueName = "ellano_platform_apps_getseriesformat", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "getseriesformat", ParamName1 = "seriesformatid")]
	public async Task<SelectResponse<Platform.Series.Infos.SeriesFormat>> GetSeriesFormatAsync(SelectRequest request, long SeriesFormatId)
	{
		// Returns one format by its own id, within the request's existing filter.
		var exp = Platform.Series.Infos.SeriesFormat.Property.SeriesFormatId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesFormatId.ToString(), SeriesFormatId);
		exp = (request.Filter() == null ? exp : (request.Filter() & exp));
		request.Filter(exp);
		return await GetSingleAsync<Platform.Series.Infos.SeriesFormat>(request);
	}
    /// <summary>
    /// Get all the seriesformats based on given seriesid
    /// </summary>
    /// <param name="request">SelectRequest</param>
    /// <param name="seriesId">SeriesId</param>
    public async Task<SelectResponse<List<Platform.Series.Infos.SeriesFormat>>> GetSeriesFormatBySeriesIdAsync(SelectRequest request, long seriesId)
    {
        // Lists the formats of a series. GenerateSeriesCodeAsync calls it with a date window and
        // sort already set on the request.
        var exp = Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), seriesId);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetListAsync<Platform.Series.Infos.SeriesFormat>(request);
    }
    /// <summary>
    /// Get the seriesformat based on given seriesid and transaction date including repository filters
    /// </summary>
    /// <param name="request">SelectRequest</param>
    /// <param name="seriesId">SeriesId</param>
    /// <param name="TransactionDate">TransactionDate</param>
    public async Task<SelectResponse<Platform.Series.Infos.SeriesFormat>> GetSeriesFormatAsync(SelectRequest request, long seriesId, DateTime? TransactionDate)
    {
        var exp = Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), seriesId);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        if (TransactionDate != null && TransactionDate != DateTime.MinValue)
        {           
            // Compares against DateOnly values, so the time part of TransactionDate plays no role
            // in the window test.
            var transDateOnly = new DateOnly(TransactionDate.Value.Year, TransactionDate.Value.Month, TransactionDate.Value.Day);
            exp &=
                Exp.Or(
                    Exp.And(Exp.Le(Platform.Series.Infos.SeriesFormat.Property.FromDate.ToString(), transDateOnly),
                        Exp.Ge(Platform.Series.Infos.SeriesFormat.Property.ToDate.ToString(), transDateOnly)),
                    Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.IsToDateUndefined.ToString(), true));
        }
        request.Filter(exp);
        return await GetSingleAsync<Platform.Series.Infos.SeriesFormat>(request);
    }

    [SelectMethod(ApiName = "get seriesformat", Description = "Get seriesformat based on seriesid and seriesformatid", UniqueName = "ellano_platform_apps_getseriesformatbyseriesandformatid", PackageName = "ellano", AppName = "platform", ModuleName = "apps", MethodName = "getseriesformatbyseriesandformatid", ParamName1 = "seriesid", ParamName2 = "seriesformatid")]
	public async Task<SelectResponse<Platform.Series.Infos.SeriesFormat>> GetSeriesFormatBySeriesAndFormatAsync(SelectRequest request, long SeriesId, long SeriesFormatId)
	{
		// Both ids must match, so a format id that belongs to another series returns no row.
		var exp = request.Filter();
		exp &= Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), SeriesId);
		exp &= Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesFormatId.ToString(), SeriesFormatId);
		exp = (request.Filter() == null ? exp : (request.Filter() & exp));
		request.Filter(exp);
		return await GetSingleAsync<Platform.Series.Infos.SeriesFormat>(request);
	}
    /// <summary>
    /// Finds a format of the series whose template text equals SeriesFormatName exactly.
    /// </summary>
    public async Task<SelectResponse<Platform.Series.Infos.SeriesFormat>> GetSeriesFormatAsync(SelectRequest request, long SeriesId, string SeriesFormatName)
    {
        var exp = Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), SeriesId);
        exp &= Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.seriesformat.ToString(), SeriesFormatName);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        request.Filter(exp);
        return await GetSingleAsync<Platform.Series.Infos.SeriesFormat>(request);

    }

    /// <summary>
    /// Changes the status of the series row (SeriesEntity), not of a format. Only Active series
    /// pass the checks in GenerateSeriesCodeAsync and ProcessSeriesCodeAsync. The outcome of the
    /// save is not inspected, and success is always returned.
    /// </summary>
    [ActionMethod(ApiName = "change SeriesFormatStatus", AppName = "platform", Description = "change seriesformat status",UniqueName = "ellano_platform_apps_changeseriesformatstatus", PackageName = "ellano", ModuleName = "apps", MethodName = "changeseriesformatstatus", ParamName1 = "seriesid", ParamName2 = "status")]
	public async Task<ActionResponse<Platform.Series.Infos.Series>> ChangeSeriesFormatStatusAsync(ActionRequest request, long SeriesId, RowStatus Status)
	{
		var identity = request.Identity;
		using (var requestTrans = await request.BeginTransactionAsync())
		{
			var selectRequest = SelectRequest.FromRequest(request);
			// The series must exist, because statusid is assigned on the loaded entity right away.
			var entity = await _repository.GetAsync<SeriesEntity>(selectRequest, SeriesId);
			entity.statusid = (int)Status;
			var result = await _repository.SaveAsync(request, entity);
			if (requestTrans.StartedLocal)
				await request.CommitTransactionAsync();
		}
		return ActionResponse<Platform.Series.Infos.Series>.CreateSuccessResponse("Status changed successfully", null);
	}
    /// <summary>
    /// Get the current series format data based on the transaction date
    /// </summary>
    /// <param name="request">SelectRequest</param>
    /// <param name="SeriesId">SeriesId</param>
    /// <param name="TransactionDate">TransactionDate</param>
    public async Task<SelectResponse<Platform.Series.Infos.SeriesFormat>> GetCurrentFormatAsync(SelectRequest request, long SeriesId, DateTime? TransactionDate)
    {
        // Returns one format of the series that covers the transaction date, or any format when no
        // date is given. Null comes back when none match.
        var exp = Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString() == null ? null : Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.SeriesId.ToString(), SeriesId);
        exp = (request.Filter() == null ? exp : (request.Filter() & exp));
        
        Exp seriesFormatFilter = null;
        if (TransactionDate != null && TransactionDate != DateTime.MinValue)
        {
            TransactionDate = new DateTime(TransactionDate.Value.Year, TransactionDate.Value.Month, TransactionDate.Value.Day);
            seriesFormatFilter &=
                Exp.Or(
                    Exp.And(Exp.Le(Platform.Series.Infos.SeriesFormat.Property.FromDate.ToString(), TransactionDate),
                        Exp.Ge(Platform.Series.Infos.SeriesFormat.Property.ToDate.ToString(), TransactionDate)),
                    Exp.Eq(Platform.Series.Infos.SeriesFormat.Property.IsToDateUndefined.ToString(), true));
        }
        if (seriesFormatFilter != null)
            exp &= seriesFormatFilter;
        // Sorted by FromDate ascending, so among several matches the earliest-starting format is
        // returned. This is unlike the generators, which prefer a format with a defined ToDate.
        request.SortBy(new SortList { new Sort(Platform.Series.Infos.SeriesFormat.Property.FromDate.ToString(), SortOrder.Asc) });

        request.Filter(exp);
        var infoList = await GetListAsync<Platform.Series.Infos.SeriesFormat>(request);
        if (infoList.Result.Count > 0)
        {
            // Only the first row is returned, and TotalRecords is left unset.
            return new SelectResponse<Platform.Series.Infos.SeriesFormat> { Result = infoList.Result[0] };
        }
        return new SelectResponse<Platform.Series.Infos.SeriesFormat> { Result = null };


    }

    [SelectMethod(ApiName = "get SeriesFormatList", AppName = "platform", Description = "get seriesformats based seriesid", UniqueName = "ellano_platform_apps_series_getseriesformatlist", PackageName = "ellano", MethodName = "getseriesformatlist", ModuleName = "apps", ParamName1 = "seriesid")]
    public async Task<SelectResponse<List<Platform.Series.Infos.SeriesFormat>>> GetSeriesFormatListAsync(SelectRequest request, long SeriesId)
    {
        
        var modelList = new List<Platform.Series.Infos.SeriesFormat>();


        // Sorts by todate descending before delegating, so the formats ending latest come first.
        request.SortBy(new SortList { new Sort("todate", SortOrder.Desc) });
        return await GetSeriesFormatsAsync(request, SeriesId);

    }
    public async Task<SelectResponse<List<Platform.Series.Infos.SeriesFormat>>> GetSeriesFormatsListAsync(SelectRequest request)
    {
        // Runs the request's own filter and sort against formats of every series.
        return await GetListAsync<Platform.Series.Infos.SeriesFormat>(request);
    }
}
}
