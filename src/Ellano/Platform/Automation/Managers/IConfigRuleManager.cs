/*
 * Declares async operations on configuration rules. These cover saving one from a request,
 * refreshing, configuring by tag category, unique id or config-rule id, and reading rules.
 * Single-rule reads return an ActionResponse<ConfigRule> even though they take a SelectRequest.
 * List reads return a SelectResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Apps;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
namespace Ellano.Platform.Automation.Managers
{
    public interface IConfigRuleManager : IManager
    {
        #region ConfigRules

        Task<ActionResponse<Ellano.Platform.Automation.Infos.ConfigRule>> SaveProviderAsync(ActionRequest request, Ellano.Platform.Automation.Requests.ConfigRule obj);      
        Task<ActionResponse> RefreshConfigRuleAsync(ActionRequest request);

        /// <summary>
        /// The three ConfigureRuleAsync overloads are chosen by request type and arguments. An
        /// ActionRequest with a long and a string gives a tag category. A SelectRequest with two
        /// strings gives a unique id. An ActionRequest with one long gives a config-rule id.
        /// </summary>
        Task<ActionResponse> ConfigureRuleAsync(ActionRequest request, long TagCategoryId, string VersionGuid);

        Task<ActionResponse> ConfigureRuleAsync(SelectRequest request, string UniqueId, string VersionGuid);
        Task<ActionResponse> ReConfigureRuleAsync(SelectRequest request, long ContactId, long LobId, string UniqueId);
        Task<ActionResponse> ConfigureRuleAsync(ActionRequest request, long ConfigRuleId);

        Task<SelectResponse<List<Ellano.Platform.Automation.Infos.ConfigRule>>> GetConfigRulesAsync(SelectRequest request);

        Task<SelectResponse<List<Ellano.Platform.Automation.Infos.ConfigRule>>> GetConfigRulesAsync(SelectRequest request, long TagCategoryId);

        Task<ActionResponse<Ellano.Platform.Automation.Infos.ConfigRule>> GetConfigRuleAsync(SelectRequest request, string UniqueId);

        Task<ActionResponse<Ellano.Platform.Automation.Infos.ConfigRule>> GetConfigRuleAsync(SelectRequest request, long ConfigRuleId);

        #endregion
    }
}
