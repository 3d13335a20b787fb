/*
 * Declares the async contract for stages of an installed app, their statuses, reasons, view and
 * change roles, and default stage roles. Reads take a SelectRequest and, except
 * GetviewstageRolesAsync, return a SelectResponse holding one item or a list. Writes take an
 * ActionRequest and return an ActionResponse, typed when a saved item comes back. Lookups narrow
 * by installed-app, stage, status, role or app-key ids and names. The overloads that take only the
 * request take no id.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Platform;
using Ellano.Platform.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Apps;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Apps.Managers
{
    /// <summary>
    /// StageManager class defines all the API functionalities.
    /// User APIs for Get, Save, etc…, are defined in this class.
    /// All the messages that need to be sent back to the caller are
    /// returned using corresponding Response objects.
    /// </summary>
    public interface IStageManager : IManager
    {
        /// <summary>
        /// SaveStageAsync and CreateStageAsync take different request types, Requests.Stage and
        /// Requests.CreateStage. Both return ActionResponse&lt;Stage&gt;, so the stage is read from
        /// the response either way.
        /// </summary>
        Task<ActionResponse<Stage>> SaveStageAsync(ActionRequest request, Ellano.Platform.Apps.Requests.Stage obj);  

        Task<ActionResponse<Stage>> CreateStageAsync(ActionRequest request, Ellano.Platform.Apps.Requests.CreateStage obj);

        /// <summary>
        /// The three GetStageAsync overloads are told apart by their parameters. One long is a
        /// stage id. A long and a string are an installed app and a stage name. Two longs and a
        /// string add a stage-status id.
        /// </summary>
        Task<SelectResponse<Stage>> GetStageAsync(SelectRequest request, long StageId);

        /// <summary>
        /// refStatusId is an int, as in GetStagesByRefStatusIdAsync, unlike the long StatusId of
        /// GetStagesAsync.
        /// </summary>
        Task<SelectResponse<Stage>> GetFirstStageAsync(SelectRequest request, long InstalledAppId, int refStatusId);      
                
        Task<SelectResponse<Stage>> GetStageAsync(SelectRequest request, long InstalledAppId, string StageName);

        Task<SelectResponse<Stage>> GetStageByStageStatusAsync(SelectRequest request, long InstalledAppId, string StageStatusName);

        Task<SelectResponse<List<Stage>>> GetStagesAsync(SelectRequest request, long InstalledAppId);

        /// <summary>
        /// This overload and the bool isdefault overload have the same shape. A literal such as 3
        /// binds here, because int converts implicitly to long but never to bool. true or false
        /// binds to the bool overload.
        /// </summary>
        Task<SelectResponse<List<Stage>>> GetStagesAsync(SelectRequest request, long InstalledAppId, long StatusId);

        /// <summary>
        /// These setters apply a flag to one stage id and return an untyped ActionResponse, which
        /// carries no Stage type.
        /// </summary>
        Task<ActionResponse> SetStageAsViewableAsync(ActionRequest request, long StageId, bool ViewAll);


        Task<ActionResponse> SetStageAsChangableAsync(ActionRequest request, long StageId, bool ChangeAll);


        Task<ActionResponse> ChangeStageAsync(ActionRequest request, Ellano.Platform.Apps.Requests.ChangeStage obj);
        
        /// <summary>
        /// StageIds is an ExpandoObject, so its member names and values are bound only at run time.
        /// The compiler checks nothing that a caller puts in it.
        /// </summary>
        Task<ActionResponse> RefreshStageIndexesAsync(ActionRequest request, ExpandoObject StageIds); 

        Task<SelectResponse<List<Stage>>> GetStagesAsync(SelectRequest request, long installedappid, bool isdefault);

        Task<SelectResponse<Stage>> GetStageAsync(SelectRequest request, long InstalledAppId, long StageStatusId, string StageName);

        Task<ActionResponse> ChangeStageThroughApiAsync(ActionRequest request, long InstalledAppId, string StageName, string VersionGuid, long OldStageId);
        
        Task<SelectResponse<List<Stage>>> GetStagesAsync(SelectRequest request);
        
        Task<SelectResponse<List<Stage>>> GetStagesByRefStatusIdAsync(SelectRequest request, long Installedappid, int Refstatusid);       

        /// <summary>
        /// Stage statuses are keyed by an app-key id, not an installed-app id.
        /// GeStageStatusByAppkeyAsync returns one status for an app-key id and an int RefStatusId.
        /// </summary>
        Task<SelectResponse<List<StageStatus>>> GetStageStatusesAsync(SelectRequest request, long AppkeyId);      
 
        Task<SelectResponse<StageStatus>> GetStageStatusAsync(SelectRequest request, long StageStatusId);

        Task<ActionResponse<StageStatus>> SaveStageStatusAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageStatus obj);

        Task<SelectResponse<StageStatus>> GeStageStatusByAppkeyAsync(SelectRequest request, long appkeyid, int RefStatusId);
        
        Task<SelectResponse<List<StageReason>>> GetStageReasonsAsync(SelectRequest request, long StageId);

        Task<SelectResponse<StageReason>> GetStageReasonAsync(SelectRequest request, long stageid, long installedappid, string reason);
        Task<SelectResponse<List<StageReason>>> GetStageReasonsAsync(SelectRequest request);
        Task<ActionResponse<StageReason>> SaveStageReasonAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageReason obj);

        Task<SelectResponse<List<StageRole>>> GetStageRolesAsync(SelectRequest request, long StageId);

        Task<SelectResponse<List<StageRole>>> GetStageRolesAsync(SelectRequest request, long RoleId, long InstalledAppId);

        Task<SelectResponse<StageRole>> GetStageRolesbystageandroleidAsync(SelectRequest request, long RoleId, long StageId);

        /// <summary>
        /// The four add and remove role calls share the Requests.StageRole type and an untyped
        /// ActionResponse. In their signatures, only the method name tells them apart.
        /// </summary>
        Task<ActionResponse> AddViewRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj);
        Task<ActionResponse> AddChangeRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj);
        Task<ActionResponse> RemoveViewRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj);
        Task<ActionResponse> RemoveChangeRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj);
        Task<SelectResponse<List<StageRole>>> GetchangestageRolesAsync(SelectRequest srequest, long StageId);
        Task<ActionResponse> SaveStageRoleAsync(ActionRequest request, Ellano.Platform.Apps.Requests.StageRole obj);

        /// <summary>
        /// Returns a bare List&lt;long&gt; with no SelectResponse wrapper, so no response messages
        /// reach the caller through the return value.
        /// </summary>
        Task<List<long>> GetviewstageRolesAsync(SelectRequest srequest, long InstalledAppId);
        Task<SelectResponse<List<Stage>>> GetallstagechangerolesAsync(SelectRequest srequest, long InstalledAppId);
        Task<SelectResponse<List<StageRole>>> GetStageRolesAsync(SelectRequest request);

        Task<ActionResponse> CreateDefaultStageRoleAsync(ActionRequest request, long InstalledAppId, Ellano.Platform.Apps.Requests.DefaultStageRoleProperties obj);
        Task<ActionResponse> SaveDefaultStageRolesAsync(ActionRequest request, Ellano.Platform.Apps.Requests.DefaultStageRole obj);

        Task<SelectResponse<List<DefaultStageRole>>> GetDefaultStageRolesAsync(SelectRequest srequest, long InstalledAppId);
        Task<SelectResponse<List<DefaultStageRole>>> GetDefaultStageRolesByStageIdAsync(SelectRequest srequest, long StageId);

    }     
}
