/*
 * Contract for request objects that validate an ActionRequest and report the result as an
 * ActionResponse, in sync or async form.
 */
using Ellano.Dependency;
using Ellano.Security.Principal;
using Ellano.Platform.Data;
using System.Threading.Tasks;

namespace Ellano.Platform.Data
{
    public interface IRequest
    {
        ActionResponse Validate(ActionRequest request);

        Task<ActionResponse> ValidateAsync(ActionRequest request);
    }
}
