/*
 * Declares the manager contract for portability providers and the data imported through them.
 * Queries take a SelectRequest and return a SelectResponse. Operations that change state take an
 * ActionRequest and return an ActionResponse, and the import and validate calls carry a list of
 * strings. Two distinct PortabilityProvider types appear: the Infos one in query results and the
 * Providers one as build output and import input.
 */
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Providers;
using Ellano.Platform.Portability.Requests;
using ConnectedForm = Ellano.Platform.Portability.Infos.ConnectedForm;
using ImportColumn = Ellano.Platform.Portability.Infos.ImportColumn;

namespace Ellano.Platform.Portability.Managers;

public interface IPortabilityManager : IManager
{
    public Task<SelectResponse> ExportProviderAsync(SelectRequest request, long PortabilityProviderId);

    public Task<SelectResponse<List<Infos.PortabilityProvider>>> GetPortabilityProvidersAsync(SelectRequest request, long Installedappid);

    public Task<SelectResponse<List<Infos.PortabilityProvider>>> GetPortabilityProvidersByReportIdAsync(SelectRequest request, long ReportId);

    /// <summary>
    /// Takes the same Providers.PortabilityProvider list type that BuildProviderDataAsync returns,
    /// so the output of that call can be passed straight in here.
    /// </summary>
    public Task<ActionResponse<List<string>>> ImportPortabilityProviderAsync(ActionRequest request, List<Providers.PortabilityProvider> objList);

    /// <summary>
    /// This overload has no date format; the overload further down takes the same file and
    /// DataTable plus a DateFormat string.
    /// </summary>
    public Task<ActionResponse<List<string>>> ImportAsync(ActionRequest request, long PortabilityId, Ellano.Core.Helpers.Files.Infos.File file, DataTable dt);

    public Task<SelectResponse<List<ConnectedForm>>> GetConnectedFormsAsync(SelectRequest request, long Id);

    public Task<SelectResponse<List<ImportColumn>>> GetImportColumnsAsync(SelectRequest request, long Id);

    public Task<SelectResponse<List<Infos.PortabilityProvider>>> GetPortabilityProvidersAsync(SelectRequest request);

    public Task<SelectResponse<Infos.PortabilityProvider>> GetPortabilityProviderAsync(SelectRequest request, long Id);

    public Task<SelectResponse<Ellano.Core.Helpers.Files.Infos.File>> DownloadExcelDataAsync(SelectRequest srequest, long importId);

    /// <summary>
    /// Unlike the other queries, this returns a bare list with no SelectResponse wrapper around it.
    /// </summary>
    public Task<List<Providers.PortabilityProvider>> BuildProviderDataAsync(SelectRequest request, long PortabilityProviderId);

    public Task<SelectResponse<List<ImportColumn>>> GetImportColumnsAsync(SelectRequest request);

    /// <summary>
    /// Takes a list of files, while both ImportAsync overloads take a single file plus a DataTable.
    /// </summary>
    public Task<ActionResponse<List<string>>> ValidateAsync(ActionRequest request, long PortabilityId, string DateFormat, List<Ellano.Core.Helpers.Files.Infos.File> file);

    public Task<ActionResponse<List<string>>> ImportAsync(ActionRequest request, long PortabilityId, Ellano.Core.Helpers.Files.Infos.File file, DataTable dt, string DateFormat);

    public Task<ActionResponse> ImportAllMasterDataAsync(ActionRequest request, ExpandoObject obj);

    public Task<ActionResponse> UpdateFormPropertyIdAsync(ActionRequest request, long ImportColumnId, long formPropertyId);

    /// <summary>
    /// These overloads differ only in the File type: this one takes the Requests namespace File,
    /// the one below takes the Infos File.
    /// </summary>
    public Task<ActionResponse<List<string>>> ImportProviderAsync(ActionRequest request, Ellano.Core.Helpers.Files.Requests.File file);

    public Task<ActionResponse<List<string>>> ImportProviderAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File file);
}
