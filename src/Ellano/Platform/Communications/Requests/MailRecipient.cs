/*
 * Carries one recipient of a mail message: the user and address it went to, its type and delivery
 * status, extra details and when it was viewed.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Requests
{
    public class MailRecipient : BaseRequest, IRequest
    {
        #region Public Properties
        public long MessageRecipientId { get; set; }

        /// <summary>
        /// MessageId is a string here, while Recipient.MessageId is a long.
        /// </summary>
        public string MessageId { get; set; }

        public long ToUserId { get; set; }

        public long RecipientMailId { get; set; }

        public string ToUserMailAddress { get; set; }

        public RecipientStatus RecipientStatus { get; set; }

        public string AddlDetails { get; set; }

        public string RefGuid { get; set; }

        public RecipientType RecipientType { get; set; }

        public DateTime ViewedDate { get; set; }


        #endregion
    }
}
