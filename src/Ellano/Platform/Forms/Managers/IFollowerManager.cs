/*
 * Declares the asynchronous contract for follower records, links between followers and managers,
 * and follower parents. Reads take a SelectRequest, and all but IsManagerAsync return a
 * SelectResponse. Writes take an ActionRequest with a Requests shape or ids, and return an
 * ActionResponse, typed with the Infos entity except for SaveFollowerManagerAsync and
 * SaveFollowerParentAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers.AutoComplete;
using Follower = Ellano.Platform.Forms.Infos.Follower;

namespace Ellano.Platform.Forms.Managers
{
    public interface IFollowerManager : IManager
    {
        Task<SelectResponse<List<Infos.FollowerManager>>> GetManagerFollowersAsync(SelectRequest request, long UserId);

        /// <summary>
        /// Takes a follow id, a search term and an auth token string, and returns Option items from
        /// the AutoComplete helpers.
        /// </summary>
        Task<SelectResponse<List<Option>>> GetFollowersAutoCompleteAsync(SelectRequest srequest, long followid, string term, string authtoken);

        Task<SelectResponse<List<Follower>>> GetFollowersAsync(SelectRequest request, string FollowGuid);

        Task<SelectResponse<List<Follower>>> GetFollowersAsync(SelectRequest srequest);

        /// <summary>
        /// The other GetFollowerAsync overload takes a user id plus a follower id, so the number of
        /// longs passed decides which lookup runs.
        /// </summary>
        Task<SelectResponse<Follower>> GetFollowerAsync(SelectRequest srequest, long followerid);
        Task<SelectResponse<Follower>> GetFollowerbyfollowidAsync(SelectRequest request, long UserId, long Followid);


        /// <summary>
        /// Both delete methods take a ContactId beside the record id.
        /// </summary>
        Task<ActionResponse<Follower>> DeleteFollowerAsync(ActionRequest request, long FollowerId, long ContactId);

        Task<ActionResponse<Follower>> UpdateFollowerAsync(ActionRequest request, Requests.Follower obj);

        Task<ActionResponse<Follower>> SaveFollowerAsync(ActionRequest request, Requests.Follower model);

        Task<ActionResponse<Follower>> AddFollowerAsync(ActionRequest request, Requests.Follower obj);

        Task<SelectResponse<Follower>> GetFollowerAsync(SelectRequest request, long UserId, long Followerid);

        Task<ActionResponse<Follower>> DeleteManagerFollowerAsync(ActionRequest request, long ManagerFollowerId, long ContactId);

        Task<ActionResponse<Infos.FollowerManager>> AddFollowerManagerAsync(ActionRequest request, Requests.FollowerManager obj);

        Task<SelectResponse<Infos.FollowerManager>> GetFollowerManagerAsync(SelectRequest request, long UserId, long ManagerId);

        Task<ActionResponse<Infos.FollowerManager>> SaveManagerFollowerAsync(ActionRequest request, Requests.FollowerManager model);

        Task<ActionResponse> SaveFollowerManagerAsync(ActionRequest request, Requests.FollowerManager obj);

        Task<ActionResponse> SaveFollowerParentAsync(ActionRequest request, Requests.FollowerParent obj);

        Task<ActionResponse<FollowerParent>> AddFollowerParentAsync(ActionRequest request, Requests.FollowerParent obj);

        Task<bool> IsManagerAsync(SelectRequest request, long CreatedBy);

        Task<SelectResponse<List<FollowerParent>>> GetFollowerParentAsync(SelectRequest request);
    }
}
