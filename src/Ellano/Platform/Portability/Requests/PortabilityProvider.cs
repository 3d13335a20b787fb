/*
 * Request model for saving a portability provider; its async validation rejects a duplicate name.
 * ValidateAsync starts from the caller's filter, adds an equality match on the name, excludes the
 * provider's own id when one is set, and asks IPortabilityManager for matching providers. Any
 * match returns an error response; otherwise it returns a success response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Managers;

namespace Ellano.Platform.Portability.Requests
{
    public class PortabilityProvider : BaseRequest, IRequest
    {   
        public long PortabilityProviderId { get; set; }
        public string PortabilityProviderName { get; set; }
        public string Description { get; set; }
        public string UniqueId { get; set; }
        public List<ImportColumn> ImportColumns { get; set; }

        public List<ConnectedForm> ConnectedForms { get; set; }

        public long AppId { get; set; }
        public long RoleSetting { get; set; }
        public long InstalledAppId { get; set; }
        public long ReportId { get; set; }

        public int ExecutionTypeId { get; set; }
        public string FlatTableName { get; set; }
        public string RemoteId { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var _portabilityManager = DependencyConfig.Resolve<IPortabilityManager>();
            // checking for duplicate name
            var exp = srequest.Filter();

            exp &= Exp.Eq(Infos.PortabilityProvider.Property.PortabilityProviderName.ToString(), PortabilityProviderName);
            // With id 0 no row is excluded; with id 12, row 12 is left out, so saving provider 12
            // under its own name does not count as a duplicate.
            if (PortabilityProviderId != 0)
                exp &= !Exp.Eq(Infos.PortabilityProvider.Property.PortabilityProviderId.ToString(), PortabilityProviderId);

            // The combined expression replaces the request's filter before the lookup runs.
            srequest.Filter(exp);
            var portabilityData = await _portabilityManager.GetPortabilityProvidersAsync(srequest);
            if (portabilityData.Result.Count > 0)
            {
                // Returns as soon as any match is found, with error code "417", before the success
                // response is built.
                return ActionResponse.CreateErrorResponse("417", "Portability Provider Name Already Exists");
            }
            result = ActionResponse.CreateSuccessResponse("Success", null);
            return result;
        }
    }
}
