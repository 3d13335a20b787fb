/*
 * Runs a caller-supplied operation once for each connected child tenant and tracks the whole run
 * as a parent process record. Both overloads follow the same sequence: load the ConnectedTenant
 * rows, save a Running parent process, start one task per child, and wait for all of them. A
 * SemaphoreSlim lets at most five children run at once. At the end they stamp the end date and
 * final status and save the parent record again. The per-tenant work is delegated to
 * _executeForAllChildTenantsAsync, which receives the parent ProcessId. The overloads differ only
 * in whether the function yields a typed result.
 */
using Ellano.Core.Extensions;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Comments.Entities;
using Ellano.Platform.Comments.Managers;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Requests;
using Ellano.Platform.Notifications.Infos;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Tenants.AppCodes;
using Ellano.Platform.Tenants.Providers;
using Ellano.Service.Managers;
using Ellano.Service.Responses;
using Ellano.Service.Services;
using Ellano.Service.Tasks.Integrations;
using Ellano.Service.Tasks.Requests;
using Ellano.Service.Tasks.Responses;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Text.Json;
using System.Threading.Tasks;
using static Ellano.Platform.Tenants.AppCodes.EnumConstants;
namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
        /// <summary>
        /// Exceptions from individual children are caught and written to the console, so a failing
        /// child never fails this call or stops the other children.
        /// </summary>
        public async Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1>(ActionRequest rquest, Func<ActionRequest, T1, Task<ActionResponse>> function, T1 obj, string processinfo)
        {
            ParentProcess parentprocess = new();
            parentprocess.ProcessName = processinfo;
            parentprocess.StartDate = DateTime.Now;
            // An empty result starts no child tasks, but the parent record is still opened and
            // closed.
            var childTenants = await this._repository.GetAsync<ConnectedTenant>(SelectRequest.FromRequest(rquest));
            parentprocess.RefTenantId = ((Request)rquest).TenantId;
            parentprocess.ProcessStatusId = (int)ProcessStatusEnum.Running;
            // The saved copy replaces the local object so that its ProcessId is available to the
            // children and to the closing save, which then takes the update path.
            var pr = await SaveParentProcessAsync(rquest, parentprocess);
            parentprocess = pr.Result;
            var children = new List<Task>();
            // Up to five children run at once; with 12 children, for example, the first five run
            // and the remaining seven wait until slots free up.
            var semaphore =new System.Threading.SemaphoreSlim(5);
            Func<ConnectedTenant, Task> runChild = async childTenant =>
            {
                // Every task is created immediately and then waits here for a slot, so the foreach
                // below does not block.
                await semaphore.WaitAsync();
                try
                {
                    await _executeForAllChildTenantsAsync(rquest, function, obj, childTenant, parentprocess.ProcessId, processinfo);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    // The slot is released in finally so that a throwing child cannot hold it;
                    // without this, five failures would leave every remaining child waiting
                    // forever.
                    semaphore.Release();
                }
            };
            foreach (ConnectedTenant childTenant in childTenants)
            {
                children.Add(runChild(childTenant));
            }
            await Task.WhenAll(children);

            parentprocess.EndDate = DateTime.Now;
            // The closing status is Created no matter how the children ended.
            parentprocess.ProcessStatusId = (int)ProcessStatusEnum.Created;
            await SaveParentProcessAsync(rquest, parentprocess);

            return ActionResponse.CreateSuccessResponse();
        }
        /// <summary>
        /// Results from the children are not collected, so the returned success response holds no
        /// T2 value.
        /// </summary>
        public async Task<ActionResponse<T2>> ExecuteForAllChildTenantsAsync<T1, T2>(ActionRequest rquest, Func<ActionRequest, T1, Task<ActionResponse<T2>>> function, T1 obj, string processName)
        {
            ParentProcess parentprocess = new();
            parentprocess.ProcessName = processName;
            parentprocess.StartDate = DateTime.Now;
            var childTenants = await this._repository.GetAsync<ConnectedTenant>(SelectRequest.FromRequest(rquest));
            parentprocess.RefTenantId = ((Request)rquest).TenantId;
            parentprocess.ProcessStatusId = (int)ProcessStatusEnum.Running;
            var pr = await SaveParentProcessAsync(rquest, parentprocess);
            parentprocess = pr.Result;
            var children = new List<Task>();
            var semaphore =new System.Threading.SemaphoreSlim(5);
            Func<ConnectedTenant, Task> runChild = async childTenant =>
            {
                await semaphore.WaitAsync();
                try
                {
                    await _executeForAllChildTenantsAsync(rquest, function, obj, childTenant, parentprocess.ProcessId, processName);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    semaphore.Release();
                }
            };
            foreach (ConnectedTenant childTenant in childTenants)
            {
                children.Add(runChild(childTenant));
            }
            await Task.WhenAll(children);
            // The closing step is the same as in the overload above: an end date, the Created
            // status, and an update of the existing parent record.
            parentprocess.EndDate = DateTime.Now;
            parentprocess.ProcessStatusId = (int)ProcessStatusEnum.Created;
            await SaveParentProcessAsync(rquest, parentprocess);

            return ActionResponse<T2>.CreateSuccessResponse();
        }
      
    }
}
