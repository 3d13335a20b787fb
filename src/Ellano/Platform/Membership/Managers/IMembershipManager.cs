/*
 * Declares asynchronous reads and writes of users and of NsUser records, keyed by id, email,
 * Ellano id, name, or phone or mail, with some lookups also taking a tenant id. Saves take an
 * ActionRequest and a Requests object, while UpdateUserAsync takes a user id and Ellano id
 * instead.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Membership.Managers
{
    public interface IMembershipManager : IManager
    {
        public Task<SelectResponse<User>> GetUserAsync(SelectRequest srequest, long UserId);
        public Task<ActionResponse<User>> SaveUserAsync(ActionRequest request, Requests.User obj);
        public Task<SelectResponse<User>> GetUserAsync(SelectRequest srequest, string Email);
        public Task<SelectResponse<User>> GetUserByEllanoIdAsync(SelectRequest srequest, string EllanoId);
        public Task<ActionResponse> UpdateUserAsync(ActionRequest req, long UserId, string EllanoId);
        public Task<SelectResponse<User>> GetUserByPhoneorMailAsync(SelectRequest srequest, string PhoneOrMail, long TenantId);
        public Task<SelectResponse<User>> GetUserByPhoneorMailFromCommonAsync(SelectRequest srequest, string PhoneOrMail, long TenantId);
        public Task<SelectResponse<User>> GetUserByNameAsync(SelectRequest srequest, string UserName);
        public Task<ActionResponse<User>> UpdateUserThemeAsync(ActionRequest request, Requests.User obj);

        public Task<ActionResponse<NsUser>> SaveNsUserAsync(ActionRequest request, Requests.NsUser obj);
        public Task<SelectResponse<NsUser>> GetNsUserAsync(SelectRequest srequest, long RefId);
        public Task<SelectResponse<NsUser>> GetNsUserAsync(SelectRequest srequest, string UserId);
        /// <summary>
        /// The overloads split by argument: a long is RefId, one string is UserId, and two strings
        /// are contact number and email, so GetNsUserAsync(r, 42) and GetNsUserAsync(r, "42") reach
        /// different lookups.
        /// </summary>
        public Task<SelectResponse<NsUser>> GetNsUserAsync(SelectRequest srequest, string ContactNumber, string Email);
        public Task<SelectResponse<List<NsUser>>> GetNsTenantsAsync(SelectRequest srequest, string ContactNumber, string Email);

        /// <summary>
        /// Shares its name with the TenantId overload; leaving out the tenant id selects this one.
        /// </summary>
        public Task<SelectResponse<User>> GetUserByPhoneorMailAsync(SelectRequest srequest, string PhoneOrMail);
        public Task<SelectResponse<List<User>>> GetUsersAsync(SelectRequest srequest);


       
    }
}
