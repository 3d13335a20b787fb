/*
 * Contract a print provider implements: a name, a UniqueKey and a PrintProviderType, plus calls
 * that build an Infos.PrintTemplate from a Requests.PrintTemplate. GetHtml is the only synchronous
 * call.
 */
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Templates.Enums;
using Ellano.Platform.Templates.Infos;
using Ellano.Platform.Templates.Requests;

namespace Ellano.Platform.Templates.Providers;

public interface IPrintProvider
{
    string ProviderName { get; }

    UniqueKey UniqueKey { get; }

    PrintProviderType ProviderType { get; }

    SelectResponse<Infos.PrintTemplate> GetHtml(SelectRequest sRequest, Requests.PrintTemplate obj);

    Task<SelectResponse<Infos.PrintTemplate>> GetHtmlAsync(SelectRequest sRequest, Requests.PrintTemplate obj);

    Task<SelectResponse<Infos.PrintTemplate>> GetCsvAsync(SelectRequest sRequest, Requests.PrintTemplate obj);
}
