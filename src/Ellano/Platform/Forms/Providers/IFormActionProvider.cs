/*
 * Contract for a form action provider: metadata, a list of app keys, and an async ExecuteAsync
 * that takes a FormActionProviderObject and returns a typed FormActionResponse wrapper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Keys;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{

    public interface IFormActionProvider
    {

        string ControllerClass { get; }

        string FormActionName { get; }

        string Description { get; }

        int ActionType { get; }

        UniqueKey UniqueId { get; }

        Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request,  FormActionProviderObject providerObject);

        List<UniqueKey> AppliedApps { get; }

    }
}
