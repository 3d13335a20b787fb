using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Infos;

namespace Ellano.Platform.Common.Managers
{
    /// <summary>
    /// Provide implementation for the methods defined to manage Signups
    /// </summary>
    public interface ISignupManager : Ellano.Platform.Managers.IManager
    {
        /// <summary>
        /// This method fetches the specified Signup defined in the id.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <param name="SignupId">This is the  id of the Signup record that is to be fetched from the database.</param>
        /// <returns>Output would provide the detail of the specified Signup alone</returns>
        /// 
        Task<SelectResponse<Signup>> GetSignupAsync(SelectRequest request, long SignupId);

        /// <summary>
        /// Save counterpart of GetSignupAsync. It returns the stored Signup, so any values set
        /// during the save can be read back from the result.
        /// </summary>
        Task<ActionResponse<Signup>> SaveSignupAsync(ActionRequest request, Requests.Signup obj);
    }
}
