/*
 * These CommonManager methods sync setting records from configuration, run the common-database
 * script, and look up user-tenant, tenant, shared-tenant and connected-tenant records. Most
 * lookups set the shared request identity's TenantId to 0, or set IsCommonRequest to true, before
 * querying, and put the saved value back once the query returns. Each lookup builds an Exp
 * condition and ANDs it onto any filter already on the request, so a request reused across calls
 * carries every earlier condition. The setting refresh upserts one record per configured provider
 * inside a single request transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Helpers;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Entities;
using Ellano.Platform.Tenants.Localization;
using Microsoft.Extensions.Configuration;
using Ellano.Dependency;
using Ellano.Data;
using Ellano.Data.Expressions;
using System.Net.WebSockets;
using Ellano.Data.Enums;
namespace Ellano.Platform.Common.Managers
{
internal partial class CommonManager
{

    public async Task<ActionResponse> RefreshDefaultSettingProvidersAsync(ActionRequest request)
    {
        try
        {
            // Each child of the SettingProviders configuration section becomes one key/value pair,
            // and the value is a packed string that is split below.
            Dictionary<string, string> settingProviders = ConfigurationRegistry.Configuration.GetSection("SettingProviders").GetChildren().ToDictionary(x => x.Key, x => x.Value);
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                    foreach (var provider in settingProviders)
                    {
                        string pValue = provider.Value;
                        // Segments are read by position. For "Name=Theme;Value~dark;Key=ui.theme",
                        // the name is "Theme", the value is "dark" and the key is "ui.theme". If
                        // there are fewer than three segments or a separator is missing, an
                        // IndexOutOfRangeException reaches the outer catch. Only the piece right
                        // after the first separator is kept, so "Key=a=b" yields "a".
                        var value = pValue.Split(';');
                        var settingName = value[0].Split('=')[1].ToString();
                        var settingValue = value[1].Split('~')[1].ToString();
                        var settingKey = value[2].Split('=')[1].ToString();
                        // A fresh SelectRequest is made for each provider because
                        // GetSettingByKeyAsync writes its key filter onto the request it gets.
                        // Reusing one request would AND every earlier key into the next lookup.
                        SelectRequest srequest = SelectRequest.FromRequest(request);
                        SelectResponse<Setting> pInfo = await this.GetSettingByKeyAsync(srequest, settingKey);
                        SettingEntity entity;
                        // When no setting has this key, a new entity is created. Otherwise the
                        // stored row is loaded by SettingId, so the save below updates it instead
                        // of adding a second row with the same key.
                        if (pInfo.Result == null)
                            entity = new SettingEntity { SettingKey = settingKey };
                        else
                            entity = await _repository.GetAsync<SettingEntity>(srequest, pInfo.Result.SettingId);
                        entity.SettingKey = settingKey;
                        entity.SettingName = settingName;
                        entity.SettingValue = settingValue;
                        var data = await _repository.SaveAsync(request, entity);
                    }
                    // The commit runs only when this call opened the transaction. If an outer
                    // caller already had one open, that caller decides when to commit.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
            return ActionResponse.CreateSuccessResponse("Setting Providers successfully configured");
        }
        catch (Exception ex)
        {
            // Any failure, including a malformed provider string, becomes an error response whose
            // code is built from the class name, the method name and the exception message.
            return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
        }
    }

    /// <summary>
    /// Adds an equality condition on SettingKey to the request's existing filter and returns the
    /// single match. The filter stays on the request after the call.
    /// </summary>
    public async Task<SelectResponse<Setting>> GetSettingByKeyAsync(SelectRequest request, String UniqueKey)
    {
        var filter = Exp.Eq(Setting.Property.SettingKey.ToString(), UniqueKey);
        filter = (request.Filter() == null) ? (filter) : (request.Filter() & filter);
        request.Filter(filter);
        return await GetSingleAsync<Setting>(request);
    }

    /// <summary>
    /// With no identity on the request, this returns an InvalidToken error. Otherwise it calls the
    /// sp_ExecuteQueriesFromFile procedure with an empty DbName, the configured password and the
    /// script path.
    /// </summary>
    public async Task<ActionResponse<Tenant>> SaveTokenAsync(ActionRequest request,string EllanoId,long TenantId,string AuthToken)
    {
         var identity = request.Identity;
        if (identity == null)
        {
            return ActionResponse<Tenant>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);
        }

        string rdbtemplate = ConfigurationRegistry.Configuration["ConnectionStrings:common"];
        string dbName = "";
        string servpwd = ConfigurationRegistry.Configuration["ConnectionStrings:password"];

        string filePath = ConfigurationRegistry.Configuration["DBScriptPath:CommonDB"];
        // The configured path is appended to the working directory as plain text with no separator
        // added, so "/app" plus "/Scripts/common.sql" gives "/app/Scripts/common.sql".
        filePath = Directory.GetCurrentDirectory() + filePath;
        List<Parameter> parameters = new List<Parameter>();
        string procedure = "sp_ExecuteQueriesFromFile";
        parameters.Add(new Parameter("DbName", dbName));
        parameters.Add(new Parameter("Pswd", servpwd));
        parameters.Add(new Parameter("FilePath", filePath));

        var result = await _repository.ExecuteProcedureAsync(request, procedure, parameters);

        return ActionResponse<Tenant>.CreateSuccessResponse("Common DataBase Created Successfully");
    }

    [SelectMethod(ApiName = "get user tenant by tenantid and ellanoid", PackageName = "ellano", ModuleName = "common", AppName = "platform", MethodName = "getusertenant", Description = "get usertenant by tenantid and ellanoid", ParamName1 = "tenantid", ParamName2 = "ellanoid")]
    public async Task<SelectResponse<UserTenant>> GetUserTenantAsync(SelectRequest srequest, long tenantid, string ellanoid)
    {
        // The caller's TenantId is saved and set to 0 so the query can match UserTenant rows
        // outside the caller's tenant. It is put back after the query, and the filter added here
        // stays on srequest.
        long TenantId = srequest.Identity.TenantId;
        srequest.Identity.TenantId = 0;
        var filter = Exp.Eq(UserTenant.Property.tenantid.ToString(), tenantid) & Exp.Eq(UserTenant.Property.EllanoId.ToString(), ellanoid);
        filter = (srequest.Filter() == null) ? (filter) : (srequest.Filter() & filter);
        srequest.Filter(filter);
        SelectResponse<UserTenant> result = await GetSingleAsync<UserTenant>(srequest);
        srequest.Identity.TenantId = TenantId;
        return result;

    }

    /// <summary>
    /// The given ids are compared against UserTenantId, not TenantId, with the same zero-tenant
    /// scope and restore pattern.
    /// </summary>
    public async Task<SelectResponse<List<UserTenant>>> GetUserTenantsAsync(SelectRequest srequest, List<int> TenantIds)
    {
        long TenantId = srequest.Identity.TenantId;
        srequest.Identity.TenantId = 0;
        var filter = Exp.In(UserTenant.Property.UserTenantId.ToString(), TenantIds);
        filter = (srequest.Filter() == null) ? (filter) : (srequest.Filter() & filter);
        srequest.Filter(filter);
        SelectResponse<List<UserTenant>> result = await GetListAsync<UserTenant>(srequest);
        srequest.Identity.TenantId = TenantId;
        return result;

    }

    [SelectMethod(ApiName = "get support user tenant by tenantid and ellanoid", PackageName = "ellano", ModuleName = "common", AppName = "platform", MethodName = "getsupportusertenant", Description = "get support usertenant by tenantid and ellanoid", ParamName1 = "tenantid", ParamName2 = "ellanoid")]
    public async Task<SelectResponse<UserTenant>> GetSupportUserTenantAsync(SelectRequest srequest, long tenantid, string ellanoid)
    {
        // Uses the support-enabled connected tenant to build an admin identity for its
        // ChildTenantId, then runs the lookup under that identity. It returns a 417 error if there
        // is no such tenant, and error code "1" if no identity can be generated.
        IUserManager _userManager = DependencyConfig.Resolve<IUserManager>();
        var connectedtenantInfo = await GetSupportEnableConnectedTenantAsync(srequest);
        if(connectedtenantInfo.Result == null)
        {
            return SelectResponse<UserTenant>.CreateErrorResponse("417","there are no support enabled tenant in the system.");
        }
        var identity = await _userManager.GenerateAdminAuthenticationAsync(connectedtenantInfo.Result.ChildTenantId);
        if (identity == null)
        {
            return SelectResponse<UserTenant>.CreateErrorResponse("1", "Generate Identity failed for Tenant - " + connectedtenantInfo.Result.ChildTenantId);

        }
        var arequest = new ActionRequest()
        {
            Identity = identity
        };
        
        // The new request starts from the generated identity, so srequest's filter and the
        // tenantid argument play no part in this query. Rows are matched on UserTenantId equal to
        // the child tenant id and on EllanoId.
        var tenantsrequest = SelectRequest.FromRequest(arequest);
        var filter = Exp.Eq(UserTenant.Property.UserTenantId.ToString(), connectedtenantInfo.Result.ChildTenantId) & Exp.Eq(UserTenant.Property.EllanoId.ToString(), ellanoid);
        filter = (tenantsrequest.Filter() == null) ? (filter) : (tenantsrequest.Filter() & filter);
        tenantsrequest.Filter(filter);
        return await this.GetSingleAsync<UserTenant>(tenantsrequest);
    }

    public async Task<SelectResponse<UserTenant>> GetUserTenantsNewAsync(SelectRequest srequest, long tenantid ,string ellanoid)
    {
        // Applies the same tenantid and EllanoId filter as GetUserTenantAsync and also saves,
        // zeroes and restores the caller's TenantId.
        long TenantId = srequest.Identity.TenantId;
        srequest.Identity.TenantId = 0;
        var filter = Exp.Eq(UserTenant.Property.tenantid.ToString(), tenantid) & Exp.Eq(UserTenant.Property.EllanoId.ToString(), ellanoid);
        filter = (srequest.Filter() == null) ? (filter) : (srequest.Filter() & filter);
        srequest.Filter(filter);
        SelectResponse<UserTenant> result = await GetSingleAsync<UserTenant>(srequest);
        srequest.Identity.TenantId = TenantId;
        return result;

    }

    /// <summary>
    /// Returns every UserTenant row for the ellanoid across all tenants, because TenantId is 0
    /// while the query runs.
    /// </summary>
    public async Task<SelectResponse<List<UserTenant>>> GetUserTenantsAsync(SelectRequest srequest,string ellanoid)
    {
        long TenantId = srequest.Identity.TenantId;
        srequest.Identity.TenantId = 0;
        var filter = Exp.Eq(UserTenant.Property.EllanoId.ToString(), ellanoid);
        filter = (srequest.Filter() == null) ? (filter) : (srequest.Filter() & filter);
        srequest.Filter(filter);
        SelectResponse<List<UserTenant>> result = await GetListAsync<UserTenant>(srequest);
        srequest.Identity.TenantId = TenantId;
        return result;

    }

    public async Task<SelectResponse<List<Tenant>>> GetUserTenantsToSwitchAsync(SelectRequest srequest, string ellanoid)
    {
       

        // First collects the user's tenant links, then loads the Tenant rows whose TenantId is in
        // that list. srequest is the same object in both calls, so the EllanoId condition added by
        // the first call is still on its filter when Tenant is queried.
        var usertenants = await GetUserTenantsAsync(srequest,ellanoid);
        long TenantId = srequest.Identity.TenantId;
        srequest.Identity.TenantId = 0;
        var filter = Exp.In(Tenant.Property.TenantId.ToString(), usertenants.Result.Select(x=>x.TenantId).ToList());
        filter = (srequest.Filter() == null) ? (filter) : (srequest.Filter() & filter);
        srequest.Filter(filter);
        SelectResponse<List<Tenant>> result = await GetListAsync<Tenant>(srequest);
        srequest.Identity.TenantId = TenantId;
        return result;
    }

    public async Task<SelectResponse<List<Tenant>>> GetSharedTenantsToSwitchAsync(SelectRequest srequest, string ellanoid)
    {
        SelectResponse<List<Tenant>> result = null;
        // The common-request flag is saved, forced to true for the user and tenant queries, and
        // restored before returning. The result stays null when no user matches ellanoid.
        var isCommon = srequest.IsCommonRequest;
        srequest.IsCommonRequest = true;
        IUserManager usermanager = DependencyConfig.Resolve<IUserManager>();
        var userinfo = await usermanager.GetUserAsync(srequest, ellanoid);
        if (userinfo.Result != null)
        {
            var filter = Exp.Eq(SharedTenant.Property.FromTenantId.ToString(), userinfo.Result.PrimaryTenantId);
            // Shared-tenant links are read from the user's primary tenant. Their ToTenantId values
            // decide which Tenant rows come back.
            var sharedtenant = await this.GetSharedTenantsAsync(srequest, userinfo.Result.PrimaryTenantId);
            filter = Exp.In(Tenant.Property.TenantId.ToString(), sharedtenant.Result.Select(x => x.ToTenantId).ToList());
            filter = (srequest.Filter() == null) ? (filter) : (srequest.Filter() & filter);
            srequest.Filter(filter);
             result = await GetListAsync<Tenant>(srequest);

        }
        srequest.IsCommonRequest = isCommon;
        return result;
    }

    #region API Methods

    public async Task<ActionResponse> ExecuteCommonDBScript_ApiAsync(string connString)
    {
        try
        {
            // Values are read by position in the connection string. For
            // "Server=h;Port=1;Database=common;User Id=u;Password=p", the third segment gives
            // dbName "common" and the fifth gives "p". A different segment order picks up the
            // wrong values.
            string dbName = connString.Split(";")[2].Split("=")[1];
            string pswd = connString.Split(";")[4].Split("=")[1];
            // The database is registered under id "0" before the script runs. The script is then
            // executed as one scalar query against DatabaseId "-2".
            DbRegistry.RegisterDatabase("0", connString, dbName);
            var textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:CommonDB"];
            var query = System.IO.File.ReadAllText(Directory.GetCurrentDirectory() + textFilePath);
            var result = await DependencyConfig.Resolve<IDbContext>().ExecuteScalarAsync<string>(new Ellano.Data.ConnectionInfo()
            {
                DatabaseId = "-2"
            }, query);
            return ActionResponse.CreateSuccessResponse("Common DB Created Successfully");
        }
        catch (Exception ex)
        {
            // A missing script file, a short connection string or a failure in the script becomes
            // an error response instead of an exception.
            return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
        }



    }


    public async Task<SelectResponse<List<ConnectedTenant>>> GetConnectedTenantsAsync(SelectRequest request)
    {
        // Switches the request to common scope and matches enabled links where the caller's tenant
        // is either the parent or the child. These conditions are ANDed onto the existing filter,
        // and the flag is restored after the query.
        bool isCommon = request.IsCommonRequest;
        request.IsCommonRequest = true;
        var filter = request.Filter();
        var scope = Exp.Eq(ConnectedTenant.Property.ParentTenantId.ToString(), request.Identity.TenantId) | Exp.Eq(ConnectedTenant.Property.ChildTenantId.ToString(), request.Identity.TenantId);
        filter = filter & scope & Exp.Eq(ConnectedTenant.Property.IsEnabled.ToString(), 1);
        request.Filter(filter);
        var res =  await GetListAsync<ConnectedTenant>(request);
        request.IsCommonRequest = isCommon;
        return res;
    }

    [SelectMethod(ApiName = "get connectedtenant by parent and childtenantid", PackageName = "ellano", ModuleName = "platform", AppName = "common", MethodName = "getconnectedtenant", Description = "To Get Connectedtenant by parent and childtenantid", ParamName1 = "ParantTenantId", ParamName2 = "ChildTenantId")]
    public async Task<SelectResponse<ConnectedTenant>> GetConnectedTenantAsync(SelectRequest request, long ParantTenantId, long ChildTenantId)
    {
        // A missing identity returns null rather than an error response, so callers must check for
        // null before reading Result.
        var identity = request.Identity;
        if (identity == null)
        {
            return null;
        }

        var filter = Exp.Eq(ConnectedTenant.Property.ParentTenantId.ToString(), ParantTenantId) & Exp.Eq(ConnectedTenant.Property.ChildTenantId.ToString(), ChildTenantId);
        filter = (request.Filter() == null) ? (filter) : (request.Filter() & filter);
        request.Filter(filter);
        return await GetSingleAsync<ConnectedTenant>(request);
    }

    [SelectMethod(ApiName = "get connectedtenant by childtenantid", PackageName = "ellano", ModuleName = "platform", AppName = "common", MethodName = "getconnectedtenant", Description = "To Get Connectedtenant by childtenantid")]
    public async Task<SelectResponse<ConnectedTenant>> GetConnectedTenantAsync(SelectRequest srequest, long childTenantId)
    {
        var tenantId = srequest.Identity.TenantId;
        // The new request shares the same Identity object as srequest, so setting TenantId to 0
        // here also changes the caller's identity. The finally block restores it even when the
        // query throws, and the caller's filter is not carried over.
        var selectRequest = new SelectRequest() { Identity = srequest.Identity };
        try
        {
            selectRequest.Identity.TenantId = 0;
            var filter = Exp.Eq(ConnectedTenant.Property.ChildTenantId.ToString(), childTenantId);
            selectRequest.Filter(filter);
            return await GetSingleAsync<ConnectedTenant>(selectRequest);
        }
        catch (Exception ex)
        {

            // Exceptions from the lookup become a 417 error response carrying the exception
            // message.
            return SelectResponse<ConnectedTenant>.CreateErrorResponse("417", ex.Message);
        }
        finally
        {
            selectRequest.Identity.TenantId = tenantId;
        }
    }

    public async Task<SelectResponse<List<ConnectedTenant>>> GetConnectedTenantsAsync(SelectRequest request, long ParentTenantId)
    {
        // As with the parent/child overload, a null identity gives a null return. Otherwise the
        // enabled state is not checked unless the caller's filter already does so.
        var identity = request.Identity;
        if (identity == null)
        {
            return null;
        }

        var filter = Exp.Eq(ConnectedTenant.Property.ParentTenantId.ToString(), ParentTenantId);
        filter = (request.Filter() == null) ? (filter) : (request.Filter() & filter);
        request.Filter(filter);
        return await GetListAsync<ConnectedTenant>(request);
    }



    [SelectMethod(ApiName = "Get Connected Tenants", PackageName = "ellano", ModuleName = "common", AppName = "platform", MethodName = "connectedtenantsautocomplete", UniqueName = "ellano_common_platform_getconnectedtenantautocomplete", Description = "To Get Connected Tenants", ParamName1 = "term", ParamName2 = "authtoken")]
    public async Task<SelectResponse<List<Option>>> ConnectedTenantAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
    {
        // The caller's tenant id is saved before it is zeroed. It is then passed on as the
        // ParentTenantId, so only tenants connected under the caller are listed.
        long tenantid = srequest.Identity.TenantId;
        srequest.Identity.TenantId = 0;
        var filter = srequest.Filter();
        // An empty term or the literal text "undefined" skips the name filter, so every enabled
        // connected tenant is returned.
        if (!string.IsNullOrEmpty(term) && term != "undefined")
            filter &= Exp.Like(ConnectedTenant.Property.TenantName.ToString(), term);
        filter &= Exp.Eq(ConnectedTenant.Property.IsEnabled.ToString(), 1);
        srequest.Filter(filter);
        var data = await GetConnectedTenantsAsync(srequest, tenantid);
        List<Option> options = new List<Option>();
        // Each option uses TenantName as its label and TenantId as its value. When nothing
        // matches, a single "No Data found" option with value "0" is returned, and TotalRecords is
        // then 1.
        if (data.Result.Count > 0)
            options = (from obj in data.Result select new Option(obj.TenantName.ToString(), obj.TenantId.ToString())).ToList();
        else
            options.Add(new Option("No Data found", "0"));
        var responseResult = new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        srequest.Identity.TenantId = tenantid;
        return responseResult;
    }

    public async Task<SelectResponse<List<ConnectedTenant>>> GetAllConnectedTenantsAsync(SelectRequest request)
    {
        // Adds no conditions of its own, so the result depends only on the request's existing
        // filter and its current tenant scope.
        return await GetListAsync<ConnectedTenant>(request);
    }
   #endregion









}
}
