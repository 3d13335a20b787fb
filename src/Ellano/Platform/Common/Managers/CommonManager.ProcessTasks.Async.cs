/*
 * Stores and reads process-tracking records: one parent process per run and child processes per
 * tenant. Each method saves the request's IsCommonRequest flag, sets it to true for its repository
 * calls and then restores the old value, so these calls run in common mode whatever mode the
 * caller used. The save methods insert when ProcessId is empty. Otherwise they load the stored row
 * and overwrite only the fields that change during a run. They then reload the record through the
 * matching getter, so the response carries the stored ProcessId.
 */
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Comments.Entities;
using Ellano.Platform.Comments.Managers;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Requests;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Tenants.Providers;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Text.Json;
using System.Threading.Tasks;
namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {

        /// <summary>
        /// Only a process without a ParentProcessId is accepted; one that has a ParentProcessId
        /// gets an error response with code "500".
        /// </summary>
        public async Task<ActionResponse<ParentProcess>> SaveParentProcessAsync(ActionRequest arequest, Process process)
        {
            bool isCommon = arequest.IsCommonRequest;
            arequest.IsCommonRequest = true;
            if (String.IsNullOrEmpty(process.ParentProcessId))
            {
                var srequest = SelectRequest.FromRequest(arequest);
                ParentProcessEntity parentProcess;
                if (String.IsNullOrEmpty(process.ProcessId))
                {
                    // The entity is flagged as new only on this path, so the SaveAsync call below
                    // inserts it rather than updating a row.
                    parentProcess = new ParentProcessEntity
                    {
                        ProcessName = process.ProcessName,
                        StartDate = process.StartDate,
                        EndDate = process.EndDate,
                        ProcessStatusId = process.ProcessStatusId,
                        RefTenantId = process.RefTenantId,
                        Message = process.Message,
                        ProcessStatus = process.ProcessStatus,
                        __IsNewEntity = true
                    };
                }
                else
                {
                    // On update, only EndDate, ProcessStatusId, Message and ProcessStatus are
                    // overwritten, and the name, start date and tenant stay as first stored.
                    parentProcess = await _nsRepository.GetAsync<ParentProcessEntity>(srequest, process.ProcessId);
                    parentProcess.EndDate = process.EndDate;
                    parentProcess.ProcessStatusId = process.ProcessStatusId;
                    parentProcess.Message = process.Message;
                    parentProcess.ProcessStatus = process.ProcessStatus;
                }
                await _nsRepository.SaveAsync(arequest, parentProcess);

                // srequest was built while the common flag was set, so this reload also runs in
                // common mode; GetParentProcessAsync adds a ProcessId filter to it.
                var res = await GetParentProcessAsync(srequest, parentProcess.ProcessId);
                arequest.IsCommonRequest = isCommon;
                return ActionResponse<ParentProcess>.CreateSuccessResponse("Sucess",res.Result);

            }

            arequest.IsCommonRequest = isCommon;
            return ActionResponse<ParentProcess>.CreateErrorResponse("500","Invalid Process");
        }

        /// <summary>
        /// This mirrors SaveParentProcessAsync, but here a ParentProcessId is required; without one
        /// the result is an error response with code "500".
        /// </summary>
        public async Task<ActionResponse<ChildProcess>> SaveChildProcessAsync(ActionRequest arequest, Process process)
        {
            bool isCommon = arequest.IsCommonRequest;
            arequest.IsCommonRequest = true;
            if (!String.IsNullOrEmpty(process.ParentProcessId))
            {
                var srequest = SelectRequest.FromRequest(arequest);
                ChildProcessEntity childProcess;
                if (String.IsNullOrEmpty(process.ProcessId))
                {
                    // The new child stores its parent id, tenant id and tenant name, and the
                    // parent id is what GetChildProcessByParentAsync filters on.
                    childProcess = new ChildProcessEntity
                    {
                        ParentProcessId=process.ParentProcessId,
                        ProcessName = process.ProcessName,
                        StartDate = process.StartDate,
                        EndDate = process.EndDate,
                        RefTenantId = process.RefTenantId,
                        TenantName = process.TenantName,
                        ProcessStatusId = process.ProcessStatusId,
                        Message = process.Message,
                        ProcessStatus=process.ProcessStatus,
                        __IsNewEntity = true
                    };
                }
                else
                {
                    // The update path copies the same four changing fields as the parent save
                    // does.
                    childProcess = await _nsRepository.GetAsync<ChildProcessEntity>(srequest, process.ProcessId);
                    childProcess.EndDate = process.EndDate;
                    childProcess.ProcessStatusId = process.ProcessStatusId;
                    childProcess.ProcessStatus = process.ProcessStatus;
                    childProcess.Message=process.Message;
                }
                await _nsRepository.SaveAsync(arequest, childProcess);
                var res = await GetChildProcessAsync(srequest, childProcess.ProcessId);
                arequest.IsCommonRequest = isCommon;
                return ActionResponse<ChildProcess>.CreateSuccessResponse("Success", res.Result);
            }
            arequest.IsCommonRequest = isCommon;
            return ActionResponse<ChildProcess>.CreateErrorResponse("500", "Invalid Process");
        }


        public async Task<SelectResponse<ParentProcess>> GetParentProcessAsync(SelectRequest srequest, string processid)
        {
            bool isCommon = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            // The condition is ANDed with any filter already on srequest and written back, so it
            // stays on the request after this method returns.
            var exp = srequest.Filter() & Exp.Eq(ParentProcess.Property.ProcessId.ToString(), processid);
            srequest.Filter(exp);
            var res = await GetSingleAsync<ParentProcess>(srequest);
            srequest.IsCommonRequest = isCommon;
            return res;
        }

        /// <summary>
        /// This is the child counterpart of GetParentProcessAsync, with the same ANDed ProcessId
        /// filter left on srequest.
        /// </summary>
        public async Task<SelectResponse<ChildProcess>> GetChildProcessAsync(SelectRequest srequest, string processid)
        {
            bool isCommon = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            var exp = srequest.Filter() & Exp.Eq(ChildProcess.Property.ProcessId.ToString(), processid);
            srequest.Filter(exp);
            var res = await GetSingleAsync<ChildProcess>(srequest);
            srequest.IsCommonRequest = isCommon;
            return res;
        }

        /// <summary>
        /// Returns every child record whose ParentProcessId matches, which is the set of per-tenant
        /// entries for one run; that list can be empty.
        /// </summary>
        public async Task<SelectResponse<List<ChildProcess>>> GetChildProcessByParentAsync(SelectRequest srequest, string processid)
        {
            bool isCommon = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            var exp = srequest.Filter() & Exp.Eq(ChildProcess.Property.ParentProcessId.ToString(), processid);
            srequest.Filter(exp);
            // The filter is ANDed with whatever srequest already holds, so any earlier conditions
            // narrow this list as well.
            var res = await GetListAsync<ChildProcess>(srequest);
            srequest.IsCommonRequest = isCommon;
            return res;
        }
    }

}
