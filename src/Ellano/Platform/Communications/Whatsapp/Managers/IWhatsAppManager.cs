using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Communications.Whatsapp.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Communications.Whatsapp.Managers
{
    /// <summary>
    /// The contract for WhatsAppManager which is responsible for
    /// to give access to whatsapp db
    /// </summary>
    public interface IWhatsAppManager : IManager,IResolvable
    {
        #region WhatsApp Message

        /// <summary>
        /// Sends the WhatsApp message
        /// </summary>
        /// <param name="arequest">The Request</param>
        /// <param name="reqobj">The WhatsApp</param>
        /// <returns></returns>
        Task<ActionResponse> SendWhatsAppMessageAsync(ActionRequest arequest, Requests.WhatsApp reqobj);

        #endregion

       
    }
}
