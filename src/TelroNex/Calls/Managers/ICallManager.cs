using System.Threading.Tasks;
using Ellano.Core.Helpers.Conference.Requests;

namespace TelroNex.Calls.Managers
{
    /// <summary>
    /// Audio/video calls as ChatHub starts them (EnableVedio, EnableAudio). CallManager
    /// implements it.
    /// </summary>
    public interface ICallManager
    {
        /// <summary>
        /// Creates the conference room of the call with its participants.
        /// </summary>
        Task CreateCallAsync(Conference obj);
    }
}
