/*
 * Carries one SMS with its provider, sender, body, users, phone number, template, status and
 * delivery data. Two static events let other code react after a message is sent: one takes
 * synchronous handlers and one takes Task-returning handlers. On_SmsSent and On_SmsSentAsync raise
 * them.
 */
using System;
using System.Threading.Tasks;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Communications;
namespace Ellano.Platform.Sms.Requests
{
    public class Sms : BaseRequest, IRequest
    {
        public string SmsId { get; set; }
        public long SmsProviderId { get; set; }
        public long SmsSenderId { get; set; }
        public string SmsBody { get; set; }
        public long FromUserId { get; set; }
        public long ToUserId { get; set; }
        public string ToPhoneNumber { get; set; }
        public string DeliveryReport { get; set; }
        public bool IsSystemGenerated { get; set; }
        public long RuleActionId { get; set; }
        public string ExecutedActionId { get; set; }
        public int ExecuteStatusId { get; set; }
        public int RecipientStatusId { get; set; }
        public string RecipientStatus { get; set; }
        public string FromUserName { get; set; }
        public string ToUserName { get; set; }
        public string SeriesName { get; set; }
        public string ProviderName { get; set; }
        public DateTime SendDate { get; set; }
        public string TemplateName { get; set; }
        public long TemplateId { get; set; }
        public string Description { get; set; }
        public string StatusName { get; set; }
        public string Pk_Id { get; set; }
        public string SenderName { get; set; }
        public string Url { get; set; }

        #region events
        public delegate void OnSmsSentHandler(ActionRequest request, Sms obj, string response);
        public delegate Task OnSmsSentHandlerAsync(ActionRequest request, Sms obj, string response);
        /// <summary>
        /// The event is static, so a subscriber stays attached across every Sms instance until it
        /// unsubscribes.
        /// </summary>
        public static event OnSmsSentHandler OnSmsSent;
        public static event OnSmsSentHandlerAsync OnSmsSentAsync;

        public static void On_SmsSent(ActionRequest request, Sms obj, string response)
        {
            // Does nothing when there is no subscriber. Handlers run in subscription order, and an
            // exception from one stops the rest and reaches the caller.
            OnSmsSent?.Invoke(request, obj, response);
        }
        public static async Task On_SmsSentAsync(ActionRequest request, Sms obj, string response)
        {
            // With several async handlers, invoking the multicast delegate calls each in turn but
            // returns only the last one's Task, so only that Task is awaited here.
            if (OnSmsSentAsync != null)
                await OnSmsSentAsync(request, obj, response);
        }
        #endregion
    }
}
