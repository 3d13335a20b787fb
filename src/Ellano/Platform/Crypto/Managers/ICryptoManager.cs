/*
 * Declares the crypto manager's operations: running a stored provider's encryption or decryption,
 * both as a direct call and as an action that takes a dynamic body, refreshing provider records
 * from discovered types, and fetching a provider record by UniqueId or by id.
 */
using Ellano.Platform.Crypto.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using System.Threading.Tasks;

namespace Ellano.Platform.Crypto.Managers
{
    public partial interface ICryptoManager : IManager
    {
        Task<SelectResponse<string>> CryptographyAsync(SelectRequest request, string token, string uniqueid, string secretcode, bool isencrypt);
        Task<ActionResponse> CryptoAsync(ActionRequest request, System.Dynamic.ExpandoObject expobj);

        Task<ActionResponse> RefreshCryptoProvidersAsync(ActionRequest request);

        Task<SelectResponse<CryptoProviders>> GetProviderAsync(SelectRequest request, string UniqueId);
        Task<SelectResponse<CryptoProviders>> GetProviderAsync(SelectRequest request, long Id);
    }
}
