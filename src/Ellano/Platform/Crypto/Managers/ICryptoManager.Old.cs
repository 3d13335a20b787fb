using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Crypto.Managers
{
    /// <summary>
    /// Specifies the CryptoManager Interface
    /// </summary>
    public interface ICryptoManager : IManager
    {

        /// <summary>
        /// Removes all the Crypto Profiles in Cache and loads it again from services
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<ActionResponse> RefreshCryptoProvidersAsync(ActionRequest request);
    }
}
