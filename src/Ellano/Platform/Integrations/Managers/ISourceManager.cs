/*
 * Declares asynchronous lookups and writes for sources, their settings and sync settings, plus a
 * source autocomplete that returns options for a search term and auth token. Reads take a
 * SelectRequest and return a SelectResponse, while saves and deletes take an ActionRequest and
 * return an ActionResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Infos;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;

namespace Ellano.Platform.Integrations.Managers
{
    public interface ISourceManager : IManager
    {
        //Source CRUD
        public Task<ActionResponse<Source>> SaveSourceAsync(ActionRequest request, Requests.Source reqObj);
        public Task<SelectResponse<Source>> GetSourceAsync(SelectRequest request, long SourceId);
        public Task<SelectResponse<Source>> GetSourceAsync(SelectRequest request, string SourceName);
        //AutoComplete
        public Task<SelectResponse<List<Option>>> SourceAutoCompleteAsync(SelectRequest srequest, string term, string authtoken);
        /// <summary>
        /// Needs its own name because a further GetSourceAsync overload taking one string would
        /// clash with the SourceName overload.
        /// </summary>
        public Task<SelectResponse<Source>> GetSourceByUniqueIdAsync(SelectRequest request, string UniqueId);
        public Task<SelectResponse<List<Source>>> GetSourcesAsync(SelectRequest request);

        //Source Setting -- CRUD
        public Task<ActionResponse<SourceSetting>> SaveSettingAsync(ActionRequest request, Requests.SourceSetting reqObj);
        public Task<SelectResponse<List<SourceSetting>>> GetSettingsAsync(SelectRequest request, string RefGuid);
        public Task<SelectResponse<SourceSetting>> GetSettingAsync(SelectRequest request, string SourceName, string value);
        public Task<ActionResponse<SourceSetting>> DeleteSettingAsync(ActionRequest request, long SourceSettingId);


        //Sync Setting
        public Task<SelectResponse<SyncSetting>> GetSyncSettingAsync(SelectRequest request, string SourceName, string Value);
        public Task<SelectResponse<SyncSetting>> GetSyncSettingAsync(SelectRequest request, long SourceId, string Value);

        /// <summary>
        /// The overloads split by argument shape: two strings pick the SourceName lookup, a long
        /// and a string the SourceId lookup, and a lone string the RefGuid lookup.
        /// </summary>
        public Task<SelectResponse<SyncSetting>> GetSyncSettingAsync(SelectRequest request, string RefGuid);
    }
}
