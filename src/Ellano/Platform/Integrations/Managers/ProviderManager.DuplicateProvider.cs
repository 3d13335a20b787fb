#region Imports

using System.Dynamic;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Xml.XPath;
using RestSharp;
using RestSharp.Authenticators;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Managers;

#endregion

namespace Ellano.Platform.Integrations.Managers
{
    internal partial class ProviderManager : BaseManager, IProviderManager
    {
        /// <summary>
        /// Duplicates a provider by exporting its configuration and importing that export again as
        /// a new provider. The success message reuses the exported provider's name, so it names the
        /// copy the same as the source.
        /// </summary>
        private async Task<ActionResponse> ExecuteExportImport(ActionRequest request, long ProviderId)
        {
            var selectRequest = SelectRequest.FromRequest(request);
            // The export result is passed straight into the import, so the import depends on the
            // shape ExportAsync returns when called with true.
            var exported = await this.ExportAsync(selectRequest, ProviderId, true);
            // A failed import (also one of a failed export) is returned as it is; success is
            // reported only when the import succeeded.
            var result = await this.ImportAsync(request, true, exported.Result);
            if (result.Status == Ellano.Platform.Data.ResponseStatus.Error) return result;
            return ActionResponse.CreateSuccessResponse("Duplicate Provider '" + exported.Result.ProviderName + "' Created Successfully");
        }
    }
}
