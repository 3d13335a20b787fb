/*
 * Contract for a pluggable action on document properties: identifying metadata plus two async
 * hooks, OnChangingAsync and OnChangedAsync, that take the same request and DocPropertyActionObj
 * and return a non-generic ActionResponse.
 */
using System.Threading.Tasks;
using Ellano.Platform.Keys;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{
    public interface IDocPropertyActionProvider
    {
        string ControllerClass { get; }

        string FormActionName { get; }

        string Description { get; }

        int ActionType { get; }

        UniqueKey UniqueId { get; }

        Task<ActionResponse> OnChangingAsync(ActionRequest request, DocPropertyActionObj obj);
        Task<ActionResponse> OnChangedAsync(ActionRequest request, DocPropertyActionObj obj);
    }
}
