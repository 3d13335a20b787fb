/*
 * Checks, before a provider is saved, that no other provider has the same name. ValidateAsync
 * copies the incoming request's filter and adds two conditions: one excluding the provider's own
 * id when it has one, and one on the exact name. It then asks the provider manager for matches.
 * Any match yields an error response coded 417, and none a success response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Ellano.Platform.Data;

using Ellano.Data.Expressions;
using Ellano.Dependency;

using Ellano.Platform.Integrations.Managers;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class Provider : BaseRequest
    {
        public long ProviderId { get; set; }
        public long IntegratorType { get; set; }
        public string ProviderName { get; set; }
        public String UniqueId { get; set; }
        public long InstalledProviderId { get; set; }
        public long InstalledAppId { get; set; }
        public long RefSourceId { get; set; }
        public List<ProviderSetting> ProviderSettings { get; set; }
        public List<Service> Services { get; set; }
        public int StatusId { get; set; }
        public bool EnableSSL { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
        public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            //+ For Exp Comparison with ProviderName and ProviderId

            Exp exp = srequest.Filter();

            // Zero marks a new provider; a non-zero id is left out so an update does not clash
            // with its own row, for example provider 7 keeping its name.
            if (this.ProviderId != 0)
                exp &= !Exp.Eq(Infos.Provider.Property.ProviderId.ToString(), this.ProviderId);

            IProviderManager _providerManager = DependencyConfig.Resolve<IProviderManager>();
            exp &= Exp.Eq(Infos.Provider.Property.ProviderName.ToString(), this.ProviderName);

            //+ Override with current exp
            srequest.Filter(exp);

            //+ Check ProviderName is Exits?
            var data = await _providerManager.GetProvidersAsync(srequest);

            // Unlike the integrator check, the name is part of the filter here, so the count of
            // returned rows alone decides the outcome.
            if (data.Result.Count > 0)
            {
                result = ActionResponse.CreateErrorResponse("417", "Provider Already Exists");
            }
            else
            {
                result = ActionResponse.CreateSuccessResponse("Success");
            }

            return result;
        }
    }
}
