/*
 * Registers a "try now" user by handing them a tenant that was allocated in advance. First it
 * rejects the request if a user with the given email and contact number already exists. Next it
 * fetches an allocatable tenant and builds a new request whose identity holds only that tenant's
 * id. It then passes the user's details, plus fixed location values, to the proc_updateuserdata
 * stored procedure. The managers are resolved through DependencyConfig on each call, while the
 * procedure runs through the class's _repository.
 */
using Microsoft.Extensions.Configuration;
using Ellano.Dependency;
using Ellano.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Data;
using Ellano.Data;
using System.Security.Cryptography;
using System.Dynamic;
using Helper = Ellano.Helpers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Security.Principal;
namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
        public async Task<ActionResponse> AllocateEmptyTenantForTryNowAsync(ActionRequest request, RegisterTenantUser obj)
        {
            var _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            var _commonManager = DependencyConfig.Resolve<ICommonManager>();
            var _userManager = DependencyConfig.Resolve<IUserManager>();

            string Error = "";
            DataSources.Requests.DataApiLog dataApiLogReq = new DataSources.Requests.DataApiLog();

            var ssrequest = SelectRequest.FromRequest(request);
            // Any non-null user returned for this email and phone ends the call with an error,
            // before any tenant is looked up or written.
            var userinfo = await _userManager.GetUserAsync(ssrequest, obj.Email, obj.ContactNumber);
            if(userinfo.Result!=null)
            {
                return ActionResponse.CreateErrorResponse("404", "Email and phonenumber Already exists ");
            }

            var info = await _commonManager.GetAllocateTenantAsync(ssrequest, false);

            // A null result means no tenant is available to hand out, so nothing is written.
            if (info.Result == null)
            {
                return ActionResponse.CreateErrorResponse("404", "Alloctaed TenantID  doesn't exist");
            }
            var tenantid = info.Result.TenantId;

            // The procedure call uses this new request rather than the caller's, so its identity
            // carries only the allocated tenant's id, with an empty name and zero.
            AppIdentity identity = new AppIdentity("", 0);
            identity.TenantId = info.Result.TenantId;

            var commonreq = new ActionRequest
            {
                Identity = identity
            };
            commonreq.IsCommonRequest = false;

            List<Parameter> parameters = new List<Parameter>();
            var procedure = "proc_updateuserdata";

            // The tenant name, phone, email, first name and password come from obj; the id and
            // code fields are sent as empty strings.
            parameters.Add(new Parameter("p_tenantid", tenantid));
            parameters.Add(new Parameter("p_tenantname", obj.TenantName));
            parameters.Add(new Parameter("p_ellanoid", ""));
            parameters.Add(new Parameter("p_phone", obj.ContactNumber));
            parameters.Add(new Parameter("p_email", obj.Email));
            parameters.Add(new Parameter("p_contactname", obj.FirstName));
            parameters.Add(new Parameter("p_shortcode", ""));
            parameters.Add(new Parameter("p_anonymoususerid", ""));
            parameters.Add(new Parameter("p_superadm_ellanoid", ""));
            parameters.Add(new Parameter("p_isallocatedtenant", true));
            parameters.Add(new Parameter("p_UserPassword", obj.Password));
            parameters.Add(new Parameter("p_address", ""));
            parameters.Add(new Parameter("p_gstno", ""));
            // These location values are fixed and do not depend on anything in obj.
            parameters.Add(new Parameter("p_countryname", "India"));
            parameters.Add(new Parameter("p_countrycode", "IND"));
            parameters.Add(new Parameter("p_statename", "Telengana"));
            parameters.Add(new Parameter("p_statecode", "36"));
            parameters.Add(new Parameter("p_districtname", "Hyderabad"));
            parameters.Add(new Parameter("p_districtcode", "HYD"));
            parameters.Add(new Parameter("p_cityname", "Hyderabad(TS)"));
            parameters.Add(new Parameter("p_citycode", "HYD"));

            // tenant_result is never read, so success is returned whenever the procedure call
            // completes without throwing.
            var tenant_result = await _repository.ExecuteProcedureAsync(commonreq, procedure, parameters);

            return ActionResponse.CreateSuccessResponse("Tenant Created sucessfully", "");
        }
    }
}
