/*
 * Runs work across a tenant's connected child tenants, switches a user's default tenant, and reads
 * shared-tenant and support-tenant records. The child-tenant runners look up the connected
 * tenants, save a parent process record, and run the supplied function once per child under an
 * admin identity generated for that child. Each child run is saved as a child process record
 * linked to the parent, marked failed or complete, and saved again with an end time. The tenant
 * lookups temporarily set IsCommonRequest on the caller's request, add tenant conditions to its
 * filter, query through the base class, and then restore the flag.
 */
namespace Ellano.Platform.Common.Managers;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Security;
using Ellano.Security.Principal;
using Ellano.Dependency;
using Ellano.Platform.Common.Enums;
using ConnectedTenant = Ellano.Platform.Common.Infos.ConnectedTenant;
using System.Text.Json;

internal partial class CommonManager
{
    /// <summary>
    /// Clears IsDefault on every user-tenant row for the given EllanoId, then sets it on the row
    /// matching that EllanoId and TenantId, inside one transaction. It then reports the new
    /// tenant's name.
    /// </summary>
    [ActionMethod(ApiName = "Set Tenant As Default", PackageName = "ellano",
    ModuleName = "common", AppName = "platform",
    MethodName = "settenantasdefault",
    Description = "Set Tenant As Default",
    ParamName1 = "tenantid", ParamName2 = "ellanoid"
    )]
    public async Task<ActionResponse> SetTenantAsDefaultAsync(ActionRequest arequest, long TenantId, string EllanoId)
    {
        // The new request takes its Identity from the incoming request, so the tenant id changes
        // below act on that Identity.
        var frequest = new ActionRequest();
        frequest.Identity = arequest.Identity;
        ActionRequest request = frequest;
        var tenantId = request.Identity.TenantId;
        var tenantName = "";
        // The caller's tenant id is saved first and the updates run with TenantId set to 0. It is
        // put back on both the success path and the catch path.
        request.Identity.TenantId = 0;
        using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
        {
            try
            {
                //to update other tenants isdefault=false
                var options = new EntityOptions();
                options.IsNewEntity = false;
                options.TableName = "ellanocommon_usertenants";

                // This clears the flag before the next update sets it. Because of that order, at
                // most the single targeted row is left with IsDefault true, unless rows repeat the
                // same EllanoId and TenantId.
                var dmlQuery = new Update(options.TableName)
                    .Value("IsDefault", false)
                    .Where(Exp.Eq("EllanoId", EllanoId));
                var result = await _repository.ExecuteAsync(request, dmlQuery);

                //to update tenantid=isdefault=true
                dmlQuery = new Update(options.TableName)
                .Value("IsDefault", true)
                .Where(Exp.And(Exp.Eq("EllanoId", EllanoId) ,Exp.Eq("TenantId", TenantId)));

                // If no row matches the EllanoId and TenantId, no row is left as default, and the
                // method still reports success.
                result = await _repository.ExecuteAsync(request, dmlQuery);

                request.Identity.TenantId = tenantId;
                // The commit happens only when this call opened the transaction. An outer
                // transaction owner commits otherwise.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            catch (Exception ex)
            {
                // Any exception from either update returns an error response whose code is built
                // from the class name, the method name and the message. No name lookup happens in
                // that case.
                request.Identity.TenantId = tenantId;
                return ActionResponse.CreateErrorResponse(GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
            // A TenantId of 0 skips the name lookup. For example, TenantId 0 gives the message
            // "Tenant successfully switched to " with an empty name.
            if (TenantId != 0)
            {
                var srequest = SelectRequest.FromRequest(request);
                var tenantinfo = await GetTenantAsync(srequest, TenantId);
                if (tenantinfo != null && tenantinfo.Result != null)
                    tenantName = !string.IsNullOrEmpty(tenantinfo.Result.TenantName) ? tenantinfo.Result.TenantName : "";
            }
        }

        return ActionResponse.CreateSuccessResponse($"Tenant successfully switched to {tenantName}");
    }

    /// <summary>
    /// Runs a parameterless function for every connected tenant, one after another. Each child
    /// record is saved as Queued before authentication, so a child appears even when its identity
    /// is null. A null identity leaves that record Queued, and it is saved again only with an end
    /// time.
    /// </summary>
    public async Task<ActionResponse> ExecuteForAllChildTenantsAsync(Func<ActionRequest, Task<ActionResponse>> function, ActionRequest rquest)
    {
        var srequest = new SelectRequest { Identity = rquest.Identity };
        var childTenantsInfo = await GetConnectedTenantsAsync(srequest);
        List<ConnectedTenant> childTenants = childTenantsInfo.Result;
        var _userMnager = DependencyConfig.Resolve<IUserManager>();
        // The parent process is named after the delegate's method name, and its saved ProcessId is
        // copied back so the final save updates the same record.
        var processReq = Process.Start(function.Method.Name);
        var parentprocess = await SaveParentProcessAsync(rquest, processReq);
        processReq.ProcessId = parentprocess.Result.ProcessId;
        foreach (var childTenant in childTenants)
        {
            var childprocessReq = new Process
            {
                ProcessName = function.Method.Name,
                StartDate = System.DateTime.UtcNow,
                EndDate = System.DateTime.MinValue,
                ProcessStatusId = (int)ProcessStatus.Queued,
                ProcessStatus = ProcessStatus.Queued.ToString(),
                ParentProcessId = parentprocess.Result.ProcessId,
                RefTenantId = childTenant.TenantId,
                TenantName = childTenant.TenantName
            };
            // The saved child id is copied back so the second save at the end updates this child's
            // record rather than creating another.
            ActionResponse<ChildProcess> childprocess = await SaveChildProcessAsync(rquest, childprocessReq);
            childprocessReq.ProcessId = childprocess.Result.ProcessId;
            try
            {
                AppIdentity identity = await _userMnager.GenerateAdminAuthenticationAsync(childTenant.TenantId);
                if (identity != null)
                {
                    var arequest = new ActionRequest() { Identity = identity };
                    // Failed responses mark the child failed. Every other status counts as
                    // complete, and the whole serialized response is stored as the child's
                    // message.
                    ActionResponse result = await function.Invoke(arequest);
                    if (result.Status == ResponseStatus.Failed)
                    {
                        childprocessReq.Fail(result.Message);
                    }
                    else { childprocessReq.Complete(result.Message); }
                    childprocessReq.Message = JsonSerializer.Serialize(result);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from authentication or from the function are recorded on the child
                // record, and the loop goes on to the next tenant.
                childprocessReq.Fail(ex.Message);
            }
            childprocessReq.EndDate = DateTime.UtcNow;
            await SaveChildProcessAsync(rquest, childprocessReq);
        }
        // The parent is marked completed and success is returned whatever the child outcomes were.
        // Per-tenant results live only in the child records.
        processReq.Complete(ProcessStatus.Completed.ToString());
        await SaveParentProcessAsync(rquest, processReq);
        return ActionResponse.CreateSuccessResponse("Executed successfully !!");
    }

    /// <summary>
    /// Passing 0 for concurrency and no cluster code gives sequential execution over all connected
    /// tenants.
    /// </summary>
    public async Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1>(Func<ActionRequest, T1, Task<ActionResponse>> function, ActionRequest rquest, T1 obj, string processinfo)
    {
        return await ExecuteForAllChildTenantsAsync(function, rquest, obj, processinfo, 0, null);
    }

    public async Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1>(Func<ActionRequest, T1, Task<ActionResponse>> function, ActionRequest rquest, T1 obj, string processinfo, int concurrency)
    {
        return await ExecuteForAllChildTenantsAsync(function, rquest, obj, processinfo, concurrency, null);
    }

    /// <summary>
    /// Runs a function taking one argument for every connected tenant, optionally limited to one
    /// cluster and run in parallel. The parent process is named by processinfo alone.
    /// </summary>
    public async Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1>(Func<ActionRequest, T1, Task<ActionResponse>> function, ActionRequest rquest, T1 obj, string processinfo, int concurrency, string clustercode)
    {
        var srequest = new SelectRequest { Identity = rquest.Identity };
        // The cluster code goes to a LIKE condition unchanged, so any wildcards must be included
        // by the caller.
        if (!string.IsNullOrEmpty(clustercode))
        {
            srequest.Filter(Exp.Like("clustercode", clustercode));
        }
        var childTenantsres = await GetConnectedTenantsAsync(srequest);
        List<ConnectedTenant> childTenants = childTenantsres.Result;
        var _userMnager = DependencyConfig.Resolve<IUserManager>();
        var processReq = Process.Start(processinfo);
        var parentprocessres = await SaveParentProcessAsync(rquest, processReq);
        var parentprocess = parentprocessres.Result;
        processReq.ProcessId = parentprocess.ProcessId;
        // A positive concurrency starts a task for every tenant at once, but the semaphore lets
        // only that many run the body together. For example, 10 tenants with concurrency 3 run in
        // batches of at most 3. Zero or a negative value falls through to the sequential loop.
        if (concurrency > 0)
        {
            SemaphoreSlim semaphore = new(concurrency);
            await Task.WhenAll(childTenants.Select(async childTenant =>
            {
                await semaphore.WaitAsync();
                try
                {
                    await _executeForAllChildTenantsAsync(rquest, function, obj, childTenant, parentprocess.ProcessId, processinfo);
                }
                finally
                {
                    // The release sits in finally so an exception in one tenant cannot hold a slot
                    // and stall the others waiting on the semaphore.
                    semaphore.Release();
                }
            }));
        }
        else
        {
            foreach (var childTenant in childTenants)
            {
                await _executeForAllChildTenantsAsync(rquest, function, obj, childTenant, parentprocess.ProcessId, processinfo);
            }
        }
        // Only after every child task has finished is the parent marked completed and saved.
        processReq.Complete(ProcessStatus.Completed.ToString());
        await SaveParentProcessAsync(rquest, processReq);
        return ActionResponse.CreateSuccessResponse("Executed successfully !!");
    }

    /// <summary>
    /// Handles one child tenant. The child record is first saved only after an admin identity has
    /// been obtained. When authentication fails or throws, only the final save at the end stores
    /// the record, and it is already marked failed.
    /// </summary>
    private async Task _executeForAllChildTenantsAsync<T1>(ActionRequest rquest, Func<ActionRequest, T1, Task<ActionResponse>> function, T1 obj, ConnectedTenant childTenant, string parentProcessId, string processName)
    {
        var _userMnager = DependencyConfig.Resolve<IUserManager>();
        var childprocessReq = new Process
        {
            ProcessName = processName,
            StartDate = System.DateTime.UtcNow,
            EndDate = System.DateTime.MinValue,
            ProcessStatusId = (int)ProcessStatus.Queued,
            ProcessStatus = ProcessStatus.Queued.ToString(),
            ParentProcessId = parentProcessId,
            RefTenantId = childTenant.TenantId,
            TenantName = childTenant.TenantName
        };
        try
        {
            AppIdentity identity = await _userMnager.GenerateAdminAuthenticationAsync(childTenant.TenantId);
            if (identity != null)
            {
                var arequest = new ActionRequest() { Identity = identity };
                ActionResponse<ChildProcess> childprocessres = await SaveChildProcessAsync(rquest, childprocessReq);
                ChildProcess childprocess = childprocessres.Result;
                childprocessReq.ProcessId = childprocess.ProcessId;
                // The function's task is awaited through Result, so an exception it throws arrives
                // wrapped, and the catch below records that wrapper's message.
                ActionResponse result = function.Invoke(arequest, obj).Result;
                if (result.Status == ResponseStatus.Failed)
                {
                    childprocessReq.Fail(result.Message);
                }
                else { childprocessReq.Complete(result.Message); }
            }
            else
            {
                // A null identity is recorded as a failure with a fixed message instead of being
                // skipped.
                childprocessReq.Fail("Admin Authentication Failed !");
            }
        }
        catch (Exception ex)
        {
            childprocessReq.Fail(ex.Message);
        }
        // The end time is stamped here on every path, success or failure, before the closing save.
        childprocessReq.EndDate = DateTime.UtcNow;
        await SaveChildProcessAsync(rquest, childprocessReq);
    }

    /// <summary>
    /// Overload for functions returning a typed response, running sequentially over all connected
    /// tenants with no cluster filter.
    /// </summary>
    public async Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1, T2>(Func<ActionRequest, T1, Task<ActionResponse<T2>>> function, ActionRequest rquest, T1 obj, string processinfo)
    {
        return await ExecuteForAllChildTenantsAsync(function, rquest, obj, processinfo, 0, null);
    }

    public async Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1, T2>(Func<ActionRequest, T1, Task<ActionResponse<T2>>> function, ActionRequest rquest, T1 obj, string processinfo, int concurrency)
    {
        return await ExecuteForAllChildTenantsAsync(function, rquest, obj, processinfo, concurrency, null);
    }

    public async Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1, T2>(Func<ActionRequest, T1, Task<ActionResponse<T2>>> function, ActionRequest rquest, T1 obj, string processinfo, int concurrency, string clustercode)
    {
        var srequest = new SelectRequest { Identity = rquest.Identity };
        if (!string.IsNullOrEmpty(clustercode))
        {
            srequest.Filter(Exp.Like("clustercode", clustercode));
        }
        var childTenantsres = await GetConnectedTenantsAsync(srequest);
        List<ConnectedTenant> childTenants = childTenantsres.Result;
        // The process name combines the delegate's method name with processinfo when it is given.
        // For example, method SyncUsers and processinfo "nightly" give "SyncUsers | nightly".
        // Without processinfo the name is just "SyncUsers".
        var processName = function.Method.Name;
        if (!string.IsNullOrEmpty(processinfo))
        {
            processName = $"{processName} | {processinfo}";
        }
        var processReq = Process.Start(processName);
        var parentprocessres = await SaveParentProcessAsync(rquest, processReq);
        var parentprocess = parentprocessres.Result;
        processReq.ProcessId = parentprocess.ProcessId;

        // Same throttling as the untyped overload: a positive concurrency caps how many tenants
        // run at once, and any other value runs them one by one.
        if (concurrency > 0)
        {
            SemaphoreSlim semaphore = new(concurrency);
            await Task.WhenAll(childTenants.Select(async childTenant =>
            {
                await semaphore.WaitAsync();
                try
                {
                    await _executeForAllChildTenantsAsync(rquest, function, obj, childTenant, parentprocess.ProcessId, processName);
                }
                finally
                {
                    semaphore.Release();
                }
            }));
        }
        else
        {
            foreach (var childTenant in childTenants)
            {
                await _executeForAllChildTenantsAsync(rquest, function, obj, childTenant, parentprocess.ProcessId, processName);
            }
        }
        processReq.Complete(ProcessStatus.Completed.ToString());
        await SaveParentProcessAsync(rquest, processReq);
        return ActionResponse.CreateSuccessResponse("Executed successfully !!");
    }

    /// <summary>
    /// Typed-response counterpart of the single-tenant helper. Only Status and Message of the typed
    /// result are used, and its payload is not stored.
    /// </summary>
    private async Task _executeForAllChildTenantsAsync<T1, T2>(ActionRequest rquest, Func<ActionRequest, T1, Task<ActionResponse<T2>>> function, T1 obj, ConnectedTenant childTenant, string parentProcessId, string processName)
    {
        var _userMnager = DependencyConfig.Resolve<IUserManager>();
        var childprocessReq = new Process
        {
            ProcessName = processName,
            StartDate = System.DateTime.UtcNow,
            EndDate = System.DateTime.MinValue,
            ProcessStatusId = (int)ProcessStatus.Queued,
            ProcessStatus = ProcessStatus.Queued.ToString(),
            ParentProcessId = parentProcessId,
            RefTenantId = childTenant.TenantId,
            TenantName = childTenant.TenantName
        };
        try
        {
            var identity = await _userMnager.GenerateAdminAuthenticationAsync(childTenant.TenantId);
            if (identity != null)
            {
                var arequest = new ActionRequest() { Identity = identity };
                ActionResponse<ChildProcess> childprocessres = await SaveChildProcessAsync(rquest, childprocessReq);
                ChildProcess childprocess = childprocessres.Result;
                childprocessReq.ProcessId = childprocess.ProcessId;
                ActionResponse<T2> result = function.Invoke(arequest, obj).Result;
                if (result.Status == ResponseStatus.Failed)
                {
                    childprocessReq.Fail(result.Message);
                }
                else { childprocessReq.Complete(result.Message); }
            }
            else
            {
                childprocessReq.Fail("Admin Authentication Failed !");
            }
        }
        catch (Exception ex)
        {
            childprocessReq.Fail(ex.Message);
        }
        childprocessReq.EndDate = DateTime.UtcNow;
        await SaveChildProcessAsync(rquest, childprocessReq);
    }

    /// <summary>
    /// Resolves a tenant by name and returns the SessionId of a freshly generated admin identity
    /// for it.
    /// </summary>
    public async Task<SelectResponse<string>> GenerateSessionAsync(SelectRequest srequest, string TenantName)
    {
        var _userManager = DependencyConfig.Resolve<IUserManager>();
        var tenantInfo = await GetTenantByNameAsync(srequest, TenantName);
        if (tenantInfo.Result == null)
            return SelectResponse<string>.CreateErrorResponse("417", "Tenant not found");
        var identity = await _userManager.GenerateAdminAuthenticationAsync(tenantInfo.Result.TenantId);
        // A null identity returns the same "417" / "Tenant not found" error as a missing tenant,
        // so callers cannot tell the two cases apart.
        if(identity==null)
            return SelectResponse<string>.CreateErrorResponse("417", "Tenant not found");
        return SelectResponse<string>.CreateSuccessResponse("Success",identity.SessionId,0);
    }

    /// <summary>
    /// Looks up the tenant by name, then loads the user whose id is the tenant's EllanoId, and
    /// returns that user's StaticSession.
    /// </summary>
    public async Task<SelectResponse<string>> GetStaticTokenAsync(SelectRequest srequest, string TenantName)
    {
        var _userManager = DependencyConfig.Resolve<IUserManager>();
        var tenantInfo = await GetTenantByNameAsync(srequest, TenantName);
        if (tenantInfo.Result == null)
            return SelectResponse<string>.CreateErrorResponse("417", "Tenant not found");
        var userInfo = await _userManager.GetUserAsync(srequest,tenantInfo.Result.EllanoId);
        if (userInfo.Result == null)
            return SelectResponse<string>.CreateErrorResponse("417", "User not found");
        // The total record count is taken from the user lookup, not the tenant lookup.
        return SelectResponse<string>.CreateSuccessResponse("Success", userInfo.Result.StaticSession, userInfo.TotalRecords);
    }

    /// <summary>
    /// Finds the single shared-tenant link from the caller's tenant to toTenantId. The caller's
    /// existing filter is kept and both tenant conditions are ANDed onto it.
    /// </summary>
    public async Task<SelectResponse<SharedTenant>> GetSharedTenantAsync(SelectRequest srequest, long toTenantId)
    {
        var commonRequest = srequest.IsCommonRequest;
        // IsCommonRequest is forced on for the query and set back to its previous value
        // afterwards.
        srequest.IsCommonRequest = true;
        var filter = srequest.Filter();
        filter &= Exp.Eq(SharedTenant.Property.ToTenantId.ToString(), toTenantId);
        filter &= Exp.Eq(SharedTenant.Property.FromTenantId.ToString(), srequest.Identity.TenantId);
        // The combined filter is written back onto the caller's request and is not reset
        // afterwards. Reusing the same request repeats these conditions.
        srequest.Filter(filter);
        var result=await base.GetSingleAsync<SharedTenant>(srequest);
        srequest.IsCommonRequest = commonRequest;
        return result;
    }

    /// <summary>
    /// Lists shared-tenant links from an explicit source tenant id instead of the caller's own
    /// tenant.
    /// </summary>
    public async Task<SelectResponse<List<SharedTenant>>> GetSharedTenantsAsync(SelectRequest srequest, long fromTenantId)
    {
        var commonRequest = srequest.IsCommonRequest;
        srequest.IsCommonRequest = true;
        var filter = srequest.Filter();
        filter &= Exp.Eq(SharedTenant.Property.FromTenantId.ToString(), fromTenantId);
        srequest.Filter(filter);
        var result = await base.GetListAsync<SharedTenant>(srequest);
        srequest.IsCommonRequest = commonRequest;
        return result;
    }

    /// <summary>
    /// Lists shared-tenant links whose source is the tenant on the request's identity.
    /// </summary>
    public async Task<SelectResponse<List<SharedTenant>>> GetSharedTenantsAsync(SelectRequest srequest)
    {
        var commonRequest = srequest.IsCommonRequest;
        srequest.IsCommonRequest = true;
        var filter = srequest.Filter();
        filter &= Exp.Eq(SharedTenant.Property.FromTenantId.ToString(), srequest.Identity.TenantId);
        srequest.Filter(filter);
        var result = await base.GetListAsync<SharedTenant>(srequest);
        srequest.IsCommonRequest = commonRequest;
        return result;
    }

    [SelectMethod(ApiName = "Get supporttenant by refguid",
                    AppName = "platform",
                    Description = "To Get Tenant Data by refguid",
                    UniqueName = "ellano_common_supporttenants",
                    MethodName = "getsupporttenantbyrefguid",
                    ModuleName = "common",
                    PackageName = "ellano",
                    ParamName1 = "refguid")]
    public async Task<SelectResponse<SupportTenants>> GetSupportTenantAsync(SelectRequest srequest, string refguid)
    {
        var commonRequest = srequest.IsCommonRequest;
        srequest.IsCommonRequest = true;
        var filter = srequest.Filter();
        // An exact equality match is used, so the refguid must match the stored value as written.
        filter &= Exp.Eq(SupportTenants.Property.Refguid.ToString(), refguid);
        srequest.Filter(filter);
        var result = await base.GetSingleAsync<SupportTenants>(srequest);
        srequest.IsCommonRequest = commonRequest;
        return result;
    }
}
