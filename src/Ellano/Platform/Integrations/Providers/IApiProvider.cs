/*
 * Integration provider contract: BuildPayload turns a select request and dynamic values into an
 * ExecuteService, and ExecuteService runs one for a request.
 */
using System.Dynamic;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Integrations.Requests;

namespace Ellano.Platform.Integrations.Providers
{
    public interface IApiProvider : IIntegrationProvider
    {
        ExecuteService BuildPayload(SelectRequest selectRequest, ExpandoObject obj);

        ActionResponse ExecuteService(ActionRequest request, ExecuteService obj);
    }
}
