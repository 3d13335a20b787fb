using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Walkthroughs: the elements a login has not been trained on yet, and the record that it was.
    /// </summary>
    public interface IWalkThroughManager : IManager
    {
        Task<SelectResponse> GetWalkThroughElementAsync(SelectRequest srequest, long LoginId);

        Task<ActionResponse> SaveWalkThroughAsync(ActionRequest request, Requests.WalkThroughTraining obj);
    }
}
