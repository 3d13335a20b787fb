/*
 * Request form of a WhatsApp message. It has the fields of the Infos WhatsApp class plus SenderId
 * and Content, and its own Messagetemplate type.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Whatsapp.Requests
{
    public class WhatsApp : BaseRequest, IRequest
    {
        public string WhatsAppId { get; set; }
        public string countryCode { get; set; }
        public string phoneNumber { get; set; }
        public string callbackData { get; set; }
        public string type { get; set; }
        public string DeliveryStatus { get; set; }
        public int DeliveryStatusId { get; set; }
        public Messagetemplate template { get; set; }
        public long RuleActionId { get; set; }
        public long FromUserId { get; set; }
        public long ToUserId { get; set; }
        public string RefGuid { get; set; }
        public long RefId { get; set; }
        public long SenderId { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Returns a success response with the message "Success" for every request, without reading
        /// the argument.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
    /// <summary>
    /// Same fields as the Messagetemplate in the Infos namespace but a distinct type, so one cannot
    /// be assigned to the other directly.
    /// </summary>
    public class Messagetemplate
    {
        public string name { get; set; }
        public string languageCode { get; set; }
        public List<string> bodyValues { get; set; }
        public List<string> headerValues { get; set; }
        public Dictionary<string, List<string>> buttonValues { get; set; }
        public string fileName { get; set; }
    }
}
