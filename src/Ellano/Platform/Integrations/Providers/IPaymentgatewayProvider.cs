/*
 * Extends IIntegrationProvider with two payment gateway calls that each take a SelectRequest and
 * an ExpandoObject and return a PaymentGatewayService; implementers must supply every base member
 * as well.
 */
using System.Threading.Tasks;
using System.Dynamic;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Integrations.Infos;

namespace Ellano.Platform.Integrations.Providers
{
    public interface IPaymentgatewayProvider : IIntegrationProvider
    {
        public Task<PaymentGatewayService> PaymentLinkServiceAsync(SelectRequest selectRequest, System.Dynamic.ExpandoObject obj);

        public Task<PaymentGatewayService> PaymentDetailServiceAsync(SelectRequest selectRequest, System.Dynamic.ExpandoObject obj);
    }
}
