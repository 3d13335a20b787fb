/*
 * Pairs an integrator service code with a dynamic object holding that service's data.
 */
using System.Dynamic;

namespace Ellano.Platform.Integrations.Infos
{
    public class PaymentGatewayService
    {
        public string IntegratorServiceCode { get; set; }

        public ExpandoObject ServiceObject { get; set; }
    }
}
