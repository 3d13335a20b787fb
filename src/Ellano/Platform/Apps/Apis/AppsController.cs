/*
 * Exposes two POST endpoints that start exporting external (user) or internal (system) apps. Each
 * builds an ActionRequest carrying the caller's identity, passes it to the app manager and replies
 * at once with a success response.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apis;
using Ellano.Platform.Data;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Apps.Apis
{
    [ApiController]
    public class AppsController : BaseApiController
    {
        private readonly IAppManager _appManager;

        public AppsController()
        {
            // Resolved once per controller instance from the dependency container rather than
            // injected through the constructor.
            _appManager = DependencyConfig.Resolve<IAppManager>();
        }

        [HttpPost]
        [Route("apis/ellano/platform/apps/export/userapps")]
        public async Task<ActionResponse> ExportExternalApps()
        {
            var request = new ActionRequest
            {
                Identity = await GetIdentityAsync()
            };

            // The returned task is not awaited, so the reply below is sent without waiting for the
            // export to finish.
            _appManager.ExportExternalAppsAsync(request);
            return ActionResponse.CreateSuccessResponse("200", "Export Process Initiated");
        }

        [HttpPost]
        [Route("apis/ellano/platform/apps/export/systemapps")]
        public async Task<ActionResponse> ExportInternalApps()
        {
            var request = new ActionRequest
            {
                Identity = await GetIdentityAsync()
            };

            // Started without awaiting, as in the external export, so the response does not
            // reflect completion.
            _appManager.ExportInternalAppsAsync(request);
            return ActionResponse.CreateSuccessResponse("200", "Export Process Initiated");
        }

    }
}
