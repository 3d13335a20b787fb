/*
 * Carries a mail through requests. It holds the sender and recipients as address strings and as
 * contact ids, and the body in plain and HTML forms. It also holds the account and server, links
 * to the rule, series and template it came from, the attachments, and status and conversation
 * fields.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Requests
{
    public class Mail : BaseRequest
    {
        #region Public Properties
        public string MailId { get; set; }

        public string MailBody { get; set; }

        public string Subject { get; set; }

        public DateTime EmailSendDate { get; set; }

        public string MailUrl { get; set; }

        public string EmailAddressId { get; set; }

        public long MailAccountId { get; set; }

        /// <summary>
        /// MailServerId has the same long type as the id that IMailManager.GetMailServerAsync
        /// takes.
        /// </summary>
        public long MailServerId { get; set; }

        /// <summary>
        /// RefGuid is a Guid here, while MailRecipient.RefGuid is a string.
        /// </summary>
        public Guid RefGuid { get; set; }

        public long AccessTypeId { get; set; }

        public string VersionGuid { get; set; }

        public string RefId { get; set; }

        public long FromUserId { get; set; }

        public long ToUserId { get; set; }

        public string FromEmail { get; set; }

        public string ToEmails { get; set; }

        public string CCEmails { get; set; }

        public string BCCEmails { get; set; }

        public DateTime StartDate { get; set; }

        public bool IsSystemGenerated { get; set; }

        public string AssignedRoles { get; set; }

        public string AssignedPortals { get; set; }

        public long RuleId { get; set; }

        public long RuleActionId { get; set; }

        /// <summary>
        /// ExecutedActionId is a string, the same type IMailManager.GetMailCountAsync takes when
        /// counting mails.
        /// </summary>
        public string ExecutedActionId { get; set; }
        public long RecipientMailId { get; set; }
        public string RecipientList { get; set; }
        /// <summary>
        /// Each attachment is a request object with its own file name, path, type and inline flag;
        /// an unset list is null.
        /// </summary>
        public List<Attachment> Attachements { get; set; }

        /// <summary>
        /// Each recipient carries a RecipientType and a RecipientStatus along with its address and
        /// user id.
        /// </summary>
        public List<MailRecipient> Recipients { get; set; }

        public string Code { get; set; }

        public long SeriesId { get; set; }

        public string DeliveryReport { get; set; }

        public string CreatedByName { get; set; }

        public string ToContactIds { get; set; }

        public string CCContactIds { get; set; }

        public string BCCContactIds { get; set; }

        public string SeriesName { get; set; }

        public long TemplateId { get; set; }

        public long MailBoxId { get; set; }

        public string DataListName { get; set; }

        public long DataListId { get; set; }

        public string SettingName { get; set; }

        public string ReplyToMail { get; set; }
        public long ReplyToMailId { get; set; }
        public string BoxName { get; set; }
        public string FilterShortCode { get; set; }
        public string MailHtmlBody { get; set; }
        /// <summary>
        /// AttachmentsCount is set on its own and is not computed from the attachment list in this
        /// class.
        /// </summary>
        public int AttachmentsCount { get; set; }
        public string DisplayName { get; set; }
        public string MessageId { get; set; }

        public string ConversationId { get; set; }

        public bool IsMultiple { get; set; }
        public bool IsConversation { get; set; }
        public int ConversationCount { get; set; }
        public string MailStatus { get; set; }
        public int StatusId { get; set; }
        public string StatusName { get; set; }
        public string EmailAddress { get; set; }
        /// <summary>
        /// Body, MailBody and MailHtmlBody are separate properties, and setting one does not change
        /// the others.
        /// </summary>
        public string Body { get; set; }

        #endregion
    }
}
