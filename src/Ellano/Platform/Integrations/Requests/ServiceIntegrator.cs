/*
 * Carries a service-to-integrator assignment and validates it in two steps through the integrator
 * manager. ValidateAsync first rejects a display text that another assignment already uses. It
 * then loads the integrator; when that integrator is not a user, it rejects the assignment if the
 * same service is already held by another non-user assignment. Each rule returns a 417 error on
 * failure, and every other path ends in a success response.
 */
using System;
using Ellano.Platform.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class ServiceIntegrator:BaseRequest
    {
        public long ServiceIntegratorId { get; set; }
          
        public long ServiceId { get; set; }

        public long IntegratorId { get; set; }

        public long SourceId { get; set; }

        public long ContactId { get; set; }

        public DateTime LastUpdatedDate { get; set; }

        public int TimeInterval { get; set; }

        public string ServiceProviderName { get; set; }

        public string IntegratorName { get; set; }

        public int ServiceTypeId { get; set; }

        public bool IsUpdate { get; set; }

        public bool IsTodate { get; set; }

        public string DisplayText { get; set; }

        public string LastSyncDate { get; set; }

        public string ToDate { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }

        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var _integrationManager = DependencyConfig.Resolve<IIntegratorManager>();
            var exp = srequest.Filter();
            exp &= Exp.EqString(Ellano.Platform.Integrations.Infos.ServiceIntegrator.Property.DisplayText.ToString(), DisplayText);
            srequest.Filter(exp);
            var serviceIntegratorInfo = await _integrationManager.GetServiceIntegratorsAsync(srequest);
            // Only the first match is compared. Editing id 7 with display text Leads passes when
            // row 7 comes back first, and fails when row 3 comes back first, even if row 7 is also
            // among the results.
            if (serviceIntegratorInfo.Result.Count > 0)
            {
                if (serviceIntegratorInfo.Result[0].ServiceIntegratorId != this.ServiceIntegratorId)
                    return ActionResponse.CreateErrorResponse("417", "Display Text already exists.");
            }
            // The same srequest, whose filter now holds the display-text condition, is passed
            // along with the integrator id.
            var integratorInfo = await _integrationManager.GetIntegratorAsync(srequest, this.IntegratorId);
            if (integratorInfo.Result != null)
            {
                if(!integratorInfo.Result.IsUser)
                {
                    exp = Exp.Empty;
                    // Builds on the filter already stored in srequest, so the display-text
                    // condition set above still applies alongside IsUser false.
                    exp = srequest.Filter();
                    exp &= Exp.Eq(Ellano.Platform.Integrations.Infos.ServiceIntegrator.Property.IsUser.ToString(), false);
                    srequest.Filter(exp);
                    var intData = await _integrationManager.GetServiceIntegratorsAsync(srequest);
                    if(intData.Result != null)
                    {
                       // The first other assignment of the same ServiceId fails the check, and its
                       // IntegratorName is named in the message.
                       var data = intData.Result.Where(x=>x.ServiceId == ServiceId && x.ServiceIntegratorId != this.ServiceIntegratorId).FirstOrDefault();
                       if(data != null)
                        return ActionResponse.CreateErrorResponse("417", "Service already added to integrator - " + data.IntegratorName);
                        else
                            return ActionResponse.CreateSuccessResponse("Success", null);
                    }
                    return ActionResponse.CreateSuccessResponse("Success", null);
                }
                else
                    return ActionResponse.CreateSuccessResponse("Success", null);
            }
            return ActionResponse.CreateSuccessResponse("Success", null);
        }
    }
}
