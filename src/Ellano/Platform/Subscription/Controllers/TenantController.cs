/*
 * Builds a new tenant through one POST endpoint by chaining three ICommonManager steps: it creates
 * the common database from the supplied connection string, runs the common script under key "-2",
 * then creates the template database with the given prefix and XML path. Each step runs only after
 * the previous one reports success, and the registry entries are unregistered once the template
 * step finishes, whatever its result.
 */
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
namespace Ellano.Platform.Subscription.Controllers
{
    [ApiController]
    public class TenantController : ControllerBase
    {
        readonly ICommonManager _commonManager;

        public TenantController()
        {
            // The manager comes from DependencyConfig rather than the constructor, so the
            // container must be configured before this controller is created.
            _commonManager = DependencyConfig.Resolve<ICommonManager>();
        }
        [HttpPost]
        [Route("Tenant/CreateEmptyTenant")]
        public async Task<ActionResponse> CreateEmptyTenant([FromBody] ExpandoObject obj)
        {
            // The body must contain all three keys, because a missing key makes the indexer throw
            // instead of returning an error response.
            IDictionary<string, object> dictObj = obj as IDictionary<string, object>;
            string connString = dictObj["ConnString"].ToString();
            string prefix = dictObj["Prefix"].ToString();
            string XmlPath = dictObj["XmlPath"].ToString();
            ActionResponse res = await _commonManager.CreateCommonDbAsync(connString);
            if (res.Status == ResponseStatus.Success)
            {
                ActionResponse commonDbRes = await _commonManager.ExecuteCommonDBScriptAsync(connString, "-2");
                if (commonDbRes.Status == ResponseStatus.Success)
                {
                    ActionResponse tenantDbRes = await _commonManager.CreateTemplateDBAsync(connString, "-2", prefix, XmlPath);
                    DbRegistry.UnRegisterDatabase("-2");
                    DbRegistry.UnRegisterDatabase("-3");
                    DbRegistry.UnRegisterDatabase("adb_-3");
                    DbRegistry.UnRegisterDatabase("nsdb_-3");
                    if (tenantDbRes.Status == ResponseStatus.Error)
                        return ActionResponse.CreateErrorResponse(tenantDbRes.Code, tenantDbRes.Message);
                    return ActionResponse.CreateSuccessResponse("Tenant Created Successfully", null);
                }
                else
                {
                    // If the script fails, only the "-2" registration is removed.
                    DbRegistry.UnRegisterDatabase("-2");
                    return ActionResponse.CreateErrorResponse("Error", commonDbRes.Message);
                }
            }
            return ActionResponse.CreateErrorResponse("Error", res.Message);
        }
    }
}
