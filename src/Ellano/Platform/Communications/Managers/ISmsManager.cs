using System.Threading.Tasks;
using Ellano.Platform.Communications.Infos;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Communications.Managers
{
    /// <summary>
    /// Specifies the SmsManager Interface
    /// </summary>
    public interface ISmsManager : IManager
	{
		/// <summary>
		/// Gets the Sms Sender
		/// </summary>
		/// <param name="request">The request</param>
		/// <returns>Returns the Sms Sender</returns>
		Task<SelectResponse<SmsSender>> GetDefaultSmsSenderAsync(SelectRequest request);

		/// <summary>
		/// Sends the Sms
		/// </summary>
		/// <param name="request">The request</param>
		/// <param name="SmsSettingId">The SmsSettingId</param>
		/// <param name="ToUserId">The ToUserId</param>
		/// <param name="SmsReq">The SmsReq</param>
		/// <returns>Returns the Sms</returns>
		Task<ActionResponse<Infos.Sms>> SendSmsAsync(ActionRequest request, long SmsSettingId, long ToUserId, Requests.Sms SmsReq);

		/// <summary>
		/// Gets the count of sms sent to the person who executed ExecutedActionId
		/// </summary>
		/// <param name="request">The request</param>
		/// <param name="ExecutedActionId"></param>
		/// <returns></returns>
		Task<long> GetSmsCountAsync(SelectRequest request, string ExecutedActionId);

		/// <summary>
		/// Saves the Sms
		/// </summary>
		/// <param name="request">The request</param>
		/// <param name="obj">The obj</param>
		/// <returns>Returns the Sms</returns>
		Task<ActionResponse<Infos.Sms>> SaveSmsAsync(ActionRequest request, Requests.Sms obj, long ToUserId);
	}
}
