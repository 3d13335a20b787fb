/*
 * Carries a service create or update request and checks that the name is unique before saving.
 * ValidateAsync starts from the incoming request's filter and narrows it to services of the same
 * provider with the same name. When the service already has an id, it leaves that service out. It
 * then asks the provider manager for matches; any match yields a 417 error, and no match yields a
 * success response.
 */
using System;
using Ellano.Platform.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Managers;
using Ellano.Dependency;
using Exp = Ellano.Data.Expressions.Exp;
using Ellano.Platform.DataSources.Requests;

namespace Ellano.Platform.Integrations.Requests
{
    [Serializable]
    public class Service : BaseRequest
    {
        public long ServiceId { get; set; }

        public long ProviderId { get; set; }

        public string ParentServiceId { get; set; }

        public List<string> ParentServiceUniqueId { get; set; }              

        public string ResponseServiceUniqueId { get; set; }

        public string ServiceName { get; set; }

        public string ServiceCode { get; set; }

        public string UniqueId { get; set; }

        public String BusinessControllerClass { get; set; }

        public string IntegrationUniqueId { get; set; }

        public long FormId { get; set; }

        public long ReportId { get; set; } //default 0
        public string WhereClause { get; set; }

        public DataApi DataApiInfo { get; set; }

        public int MethodTypeId { get; set; }

        public int ServiceTypeId { get; set; }
        public long DataApiId { get; set; }

        public List<ServiceSetting> ServiceSettings { get; set; }

        public long ResponseServiceId { get; set; }

        public bool IsCustomJson { get; set; }

        public string Url { get; set; }

        public long IntegrationProviderId { get; set; }

        public bool EnableLog { get; set; }
        public bool IsPagination { get; set; }
        public int PageIndex { get; set; }
        public List<ServiceResponse> ServiceResponses { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }

        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var exp = srequest.Filter();

            // With ServiceId 0, no row is excluded. Editing service 5 named Sync under provider 2
            // fails only if another service of provider 2 is also named Sync.
            if (this.ServiceId != 0)
                exp &= !Exp.Eq(Ellano.Platform.Integrations.Infos.Service.Property.ServiceId.ToString(), this.ServiceId);
            // Resolved from the dependency container on every call.
            var _providerManager = DependencyConfig.Resolve<IProviderManager>();
            exp &= Exp.Eq(Ellano.Platform.Integrations.Infos.Service.Property.ProviderId.ToString(), this.ProviderId);
            exp &= Exp.Eq(Ellano.Platform.Integrations.Infos.Service.Property.ServiceName.ToString(), this.ServiceName);
            // The narrowed filter is stored back into srequest, which is the object the manager
            // receives.
            srequest.Filter(exp);
            var data = await _providerManager.GetServicesAsync(srequest);
            // Only the count decides the outcome; the matched rows are not inspected.
            if (data.Result.Count > 0)
            {
                result = ActionResponse.CreateErrorResponse("417", "Service Name Already Exists");
            }
            else
            {
                // The success payload is null; only the kind of response signals the outcome.
                result = ActionResponse.CreateSuccessResponse("Success", null);
            }
            return result;
        }
    }
}
