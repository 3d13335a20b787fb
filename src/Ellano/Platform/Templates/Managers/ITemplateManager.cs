/*
 * Declares the manager contract for templates, their copy items, template settings and print
 * providers. Templates are found by id, name, system name or installed app. Lookups return a
 * SelectResponse and changes return an ActionResponse. Both Generate calls take a print provider
 * id and a PkId and return an Infos.PrintTemplate, which carries File and PrintedFile fields.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Templates.Enums;
using Ellano.Platform.Templates.Infos;
using Ellano.Platform.Templates.Requests;
using CopyItem = Ellano.Platform.Templates.Infos.CopyItem;
using Template = Ellano.Platform.Templates.Infos.Template;

namespace Ellano.Platform.Templates.Managers;

public interface ITemplateManager : IManager
{
    /// <summary>
    /// Returns a CopyItem payload, unlike DeleteTemplateAsync, which returns none.
    /// </summary>
    Task<ActionResponse<CopyItem>> DeleteCopyAsync(ActionRequest request, long CopyItemId);

    Task<SelectResponse<CopyItem>> GetCopyAsync(SelectRequest request, long CopyItemId);

    Task<SelectResponse<List<CopyItem>>> GetCopiesAsync(SelectRequest request, long TemplateId);

    Task<ActionResponse> RefreshProvidersAsync(ActionRequest request);

    Task<SelectResponse<List<Template>>> GetTemplatesAsync(SelectRequest request, string SysName);

    Task<SelectResponse<List<Template>>> GetTemplatesByAppAsync(SelectRequest request, long InstalledAppId);

    Task<SelectResponse<Template>> GetTemplateAsync(SelectRequest request, long TemplateId);

    /// <summary>
    /// Takes an auth token string in addition to the request, and yields Option items.
    /// </summary>
    Task<SelectResponse<List<Option>>> TemplatesAutoComplateAsync(SelectRequest srequest, string SystemName, string term, string authtoken);

    /// <summary>
    /// Settings are keyed by three ids together: LobId, BranchId and InstalledAppId.
    /// </summary>
    Task<SelectResponse<TemplateSetting>> GetTemplateSettingAsync(SelectRequest request, long LobId, long BranchId, long InstalledAppId);

    Task<ActionResponse> DeleteTemplateAsync(ActionRequest request, long TemplateId);

    Task<SelectResponse<List<CopyItem>>> GetCopyItemsAsync(SelectRequest request, long TemplateId);

    Task<SelectResponse<Template>> GetTemplateAsync(SelectRequest request, string TemplateName);

    Task<ActionResponse<Infos.PrintTemplate>> GenerateTemplatePDFAsync(ActionRequest arequest, long printProviderId, long PkId);

    Task<ActionResponse<Infos.PrintTemplate>> GenerateTemplateCsvAsync(ActionRequest arequest, long printProviderId, long PkId);

    Task<SelectResponse<PrintProvider>> GetPrintProviderAsync(SelectRequest srequest, long printProviderId);
}
