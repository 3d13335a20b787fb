/*
 * Exposes stage and stage-status lookups and stage saving as HTTP endpoints under apis/v4/Stages.
 * Each action resolves the caller through GetIdentityAsync, places the result in a new request
 * object, and hands it with the route value to the stage manager. Reads return the manager's
 * response unchanged, while saves reduce it to a string.
 */
using Ellano.Platform.Commons;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.CQApps.Managers;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Objects;
using CQApps.Objects.FormControls;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Apps.Infos;
using Stage = Ellano.Platform.Apps.Infos.Stage;

namespace Ellano.Platform.Apis
{
    public class StageController : BaseApiController
    {
        #region declaration
        /// <summary>
        /// Resolved once per controller instance from DependencyConfig rather than through
        /// constructor injection, and shared by every action.
        /// </summary>
        private readonly IStageManager _stagemanager;
        #endregion

        #region constructor
        public StageController()
        {
            _stagemanager = DependencyConfig.Resolve<IStageManager>();
        }
        #endregion

        #region public methods
        [Route("apis/v4/Stages/Getstage/{stageid}")]
        public async Task<SelectResponse<Stage>> GetStage(long stageid)
        {
            // GetIdentityAsync can return null for a missing or unrecognised header; the request
            // is still built and sent with that null identity, and IsSecDataEnabled is not set
            // here, unlike in _SelectRequest.
            var sRequest = new SelectRequest()
            {
                Identity = await GetIdentityAsync()
            };
            var StagesInfo = await _stagemanager.GetStageAsync(sRequest, stageid);
            return StagesInfo;
        }

        [Route("apis/v4/Stages/Getstages/{installappid}")]
        public async Task<SelectResponse<List<Stage>>> GetStages(long installappid)
        {

            var sRequest = new SelectRequest()
            {
                Identity = await GetIdentityAsync()
            };
            var StagesInfo = await _stagemanager.GetStagesAsync(sRequest, installappid);
            return StagesInfo;
        }
        /// <summary>
        /// The body type is spelled out in full because the Stage alias above points at the Infos
        /// type returned by the read actions.
        /// </summary>
        [HttpPost]
        [Route("apis/v4/Stages/savestage")]
        public async Task<string> SaveStage([FromBody] Ellano.Platform.Apps.Requests.Stage Obj)
        {
            try
            {
                var request = new ActionRequest()
                {
                    Identity = await GetIdentityAsync()
                };
                var result = await _stagemanager.SaveStageAsync(request, Obj);
                var stageInfo = result.Result;

                // A failed save is reported as an empty string; otherwise the text form of
                // result.Result is returned.
                if (result.Status == ResponseStatus.Failed)
                {
                    return "";
                }
                else
                    return stageInfo.ToString();
            }
            catch (Exception ex)
            {
                // Exceptions from the identity lookup or the save are rethrown to the framework.
                throw ex;
            }
        }

        [Route("apis/v4/Stages/Getstagestatuses/{appkeyid}")]
        public async Task<SelectResponse<List<StageStatus>>> GetStageStatuses(long appkeyid)
        {
            var sRequest = new SelectRequest()
            {
                Identity = await GetIdentityAsync()
            };
            var stagestatusInfo = await _stagemanager.GetStageStatusesAsync(sRequest, appkeyid);
            return stagestatusInfo;
        }

        [Route("apis/v4/Stages/Getstagestatus/{stagestatusid}")]
        public async Task<SelectResponse<StageStatus>> GetStageStatus(long stagestatusid)
        {

            var sRequest = new SelectRequest()
            {
                Identity = await GetIdentityAsync()
            };

            // Like the other reads, the manager's SelectResponse is returned directly, so its
            // status and data reach the client exactly as the manager produced them.
            var stagestatusInfo = await _stagemanager.GetStageStatusAsync(sRequest, stagestatusid);
            return stagestatusInfo;



        }
        #endregion
    }
}
