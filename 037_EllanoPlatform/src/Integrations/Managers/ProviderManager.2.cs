#region Imports

using ChoETL;
using System.Dynamic;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Xml.XPath;
using RestSharp;
using RestSharp.Authenticators;
using Ellano.Helpers.ExcelHelper;
using Ellano.Helpers.JsonHelper;
using Ellano.Helpers.Xml;
using Ellano.Platform.Contractors.Contractors;
using Ellano.Platform.Core;
using Ellano.Platform.Core.Reports;
using Ellano.Platform.Core.Providers.FTP;
using Ellano.Platform.Core.Providers.RestApi;
using Ellano.Platform.Core.Providers.Sftp;
using Ellano.Platform.Core.ScriptExecution.Providers.Api.Minio;
using Ellano.Platform.Core.ScriptExecution.Providers.Docker;
using Ellano.Platform.Core.ScriptExecution.ScriptExecution;
using Ellano.Platform.Core.Services.Request;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Validation;
using Ellano.Platform.Infos;
using Ellano.Platform.Infos.Base;
using Ellano.Platform.Infos.Command;
using Ellano.Platform.Infos.Data;
using Ellano.Platform.Infos.Json;
using Ellano.Platform.Infos.Xml;
using Ellano.Platform.Integrations.Data;
using Ellano.Platform.Integrations.DTOs;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Integrations.Infos.Providers.DocuMake;
using Ellano.Platform.Integrations.Infos.Retry.Providers;
using Ellano.Platform.Managers;
using Ellano.Platform.Managers.Events;
using Ellano.Utils.Standard;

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
            var r = SelectRequest.FromRequest(request);
            // The export result is passed straight into the import, so the import depends on the
            // shape ExportAsync returns when called with true.
            var r1 = await this.ExportAsync(r, ProviderId, true);
            // The import result is never checked; success is reported regardless of what the
            // import returned.
            var result = await this.ImportAsync(request, true, r1.Result);
            return ActionResponse.CreateSuccessResponse(typeof(ActionResponse), "Duplicate Provider '" + r1.Result.ProviderName + "' Created Successfully");
        }
    }
}
