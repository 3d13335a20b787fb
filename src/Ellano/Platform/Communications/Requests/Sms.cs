/*
 * Carries an SMS in a request. It holds the provider, sender and body, the sending user and the
 * target users or number, and the rule action that sent it. It also holds status codes and texts
 * and the names used for display.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Requests
{
    public class Sms : BaseRequest, IRequest
    {
        #region Public Properties
        public string SmsId { get; set; }

        public long SmsProviderId { get; set; }

        public long SmsSenderId { get; set; }

        public string SmsBody { get; set; }

        public long FromUserId { get; set; }

        /// <summary>
        /// ToUserId is a list, so one SMS can address several users; an unset list is null.
        /// </summary>
        public List<long> ToUserId { get; set; }

        public string ToPhoneNumber { get; set; }

        public string DeliveryReport { get; set; }

        public bool IsSystemGenerated { get; set; }

        public long RuleActionId { get; set; }

        public string ExecutedActionId { get; set; }
        /// <summary>
        /// ExecuteStatusId and RecipientStatusId hold numeric codes, while RecipientStatus and
        /// StatusName hold text.
        /// </summary>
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
        #endregion
    }
}
