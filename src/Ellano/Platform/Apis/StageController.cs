/*
 * Serves HTTP reads of stages and stage statuses and saves of stages under apis/v4/Stages, passing
 * each call to an IStageManager resolved when the controller is built. Each action first awaits
 * the caller identity from the base controller and puts it on a request object: reads use a
 * SelectRequest with no database transaction, and saves use an ActionRequest. Read actions return
 * the manager's SelectResponse as it is.
 */
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System;
using Ellano.Data;

namespace Ellano.Platform.Apis
{
    public class StageController:BaseApiController
    {
        private readonly IStageManager _stagemanager;

        public StageController()
        {
            // The manager is taken from DependencyConfig in the parameterless constructor rather
            // than from constructor parameters.
            _stagemanager = DependencyConfig.Resolve<IStageManager>();
        }
        [Route("apis/v4/Stages/Getstage/{stageid}")]
        public async Task<SelectResponse<Stage>> GetStage(long stageid)
        {
            // The null is cast to IDbTransaction to choose that constructor overload, so this read
            // runs without a caller-supplied transaction.
            SelectRequest sRequest = new SelectRequest((IDbTransaction)null) { Identity = await GetIdentityAsync() };
            return await _stagemanager.GetStageAsync(sRequest, stageid);
        }
        [Route("apis/v4/Stages/Getstages/{installappid}")]
        public async Task<SelectResponse<List<Stage>>> GetStages(long installappid)
        {
            SelectRequest sRequest = new SelectRequest((IDbTransaction)null) { Identity = await GetIdentityAsync() };
            return await _stagemanager.GetStagesAsync(sRequest, installappid);
        }
        [HttpPost]
        [Route("apis/v4/Stages/savestage")]
        public async Task<string> SaveStage([FromBody] Apps.Requests.Stage Obj)
        {
            try
            {
                ActionRequest request = new ActionRequest() { Identity = await GetIdentityAsync() };
                var result = await _stagemanager.SaveStageAsync(request, Obj);
                Stage stageInfo = result.Result;
                // A failed save produces an empty string; otherwise the saved Stage's ToString
                // text is returned, so the caller gets no status or message.
                if (result.Status == ResponseStatus.Failed)
                {
                    return "";
                }
                else
                {
                    return stageInfo.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the identity lookup or the save reaches the caller.
                throw ex;
            }
        }
        [Route("apis/v4/Stages/Getstagestatuses/{appkeyid}")]
        public async Task<SelectResponse<List<StageStatus>>> GetStageStatuses(long appkeyid)
        {
            SelectRequest sRequest = new SelectRequest((IDbTransaction)null) { Identity = await GetIdentityAsync() };
            return await _stagemanager.GetStageStatusesAsync(sRequest, appkeyid);
        }
        [Route("apis/v4/Stages/Getstagestatus/{stagestatusid}")]
        public async Task<SelectResponse<StageStatus>> GetStageStatus(long stagestatusid)
        {
            SelectRequest sRequest = new SelectRequest((IDbTransaction)null) { Identity = await GetIdentityAsync() };
            return await _stagemanager.GetStageStatusAsync(sRequest, stagestatusid);
        }
    }
}
