/*
 * Contract a template provider implements: identifying properties plus calls that return subject,
 * body, HTML or PDF output as strings. GetSubject and GetBody are synchronous and take a string
 * RefId, while the async calls take long ids.
 */
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Templates.Providers;


public interface ITemplateProvider
{
    string TemplateProviderName { get; }

    string Notes { get; }

    UniqueKey SystemName { get; }

    Package ProviderClass { get; }

    string GroupName { get; }

    string GetSubject(SelectRequest request, string RefId, string SqlWhere);

    string GetBody(SelectRequest request, string RefId, string SqlWhere);

    string RefColumn { get; }

    string ViewName { get; }

    UniqueKey AppProviderUniqueName { get; }

    Task<string> GetHtmlAsync(SelectRequest srequest, long TemplateId, bool IsExcise, long Id);

    Task<string> GenerateTemplatePdfAsync(SelectRequest srequest, long TemplateId, long Id);
}
