using System.Threading.Tasks;
using Ellano.Platform.Communications.Infos;
using Ellano.Platform.Communications.Requests;

using Ellano.Platform.Data;
using Ellano.Platform.Managers;


namespace Ellano.Platform.Communications.Managers
{
    /// <summary>
    /// Specifies the CallManager Interface
    /// </summary>
    public interface ICallManager : IManager
	{
		/// <summary>
		/// Saves the Call
		/// </summary>
		/// <param name="request">The request</param>
		/// <param name="obj">The obj</param>
		/// <returns>Returns the Call</returns>
		Task<ActionResponse<Infos.Call>> SaveCallAsync(ActionRequest request, Requests.Call obj);

		/// <summary>
		/// Gets the Call by the specified id
		/// </summary>
		/// <param name="request">The request</param>
		/// <param name="CallId">The CallId</param>
		/// <returns>Returns the Call</returns>
		Task<SelectResponse<Infos.Call>> GetCallAsync(SelectRequest request, long CallId);
	}
}
