/*
 * Describes one mail record as a data-contract entity. Each property carries a DataMember mark for
 * serialization and an Alias naming its column in the table named on the class. The table and key
 * names are written again as string overrides of __TableName and __PkColumn. GetDefaultSort gives
 * newest-first order by CreatedDate. ToRequest turns a loaded record into a Requests.Mail, copying
 * most fields one by one and renaming several. It also copies VersionGuid, StatusId and
 * StatusName, which are not declared among these properties.
 */
using System;
using System.Runtime.Serialization;
using Ellano.Data.Attribute;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Communications.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Communications.Infos
{
    [DataContract]
    [Alias("GalmelioCommuncations_Mails")]
    [DataProperties(MemberPK = "MailId")]
    public partial class Mail : NBaseInfo, IInfo
    {
		/// <summary>
		/// Carries the same MailId alias as the MailId property below. ToRequest copies only
		/// MailId, so a request built from this record keeps the key through MailId alone.
		/// </summary>
		[DataMember]
        [Alias("MailId")]
		public string _id { get; set; }
        [DataMember]
        [Alias("MailId")]
        public string MailId { get; set; }
        [DataMember]
        [Alias("BizContactId")]
        public long BizContactId { get; set; }
        /// <summary>
        /// DateTime is a value type, so a record with no send date holds DateTime.MinValue, not
        /// null, and ToRequest passes that value on as it is.
        /// </summary>
        [DataMember]
        [Alias("EmailSendDate")]
        public DateTime EmailSendDate { get; set; }
		 [DataMember]
        [Alias("MailBody")]
        public string MailBody { get; set; }
		
        [DataMember]
        [Alias("MailSubject")]
        public string MailSubject { get; set; }

        [DataMember]
        [Alias("MailUrl")]
        public string MailUrl { get; set; }

        /// <summary>
        /// Marked by References as pointing at MailAccount rows. ToRequest does not copy it; the
        /// request gets the account through MailAccountId and MailAccountName instead.
        /// </summary>
        [DataMember]
        [Alias("EmailAddressId")]
        [References(typeof(MailAccount))]
        public string EmailAddressId { get; set; }

        [DataMember]
        [Alias("FromUserId")]
        public long FromUserId { get; set; }

        [DataMember]
        [Alias("ToUserName")]
        public string ToUserName { get; set; }

        [DataMember]
        [Alias("CreatedByPhotoUrl")]
        public string CreatedByPhotoUrl { get; set; }

        [DataMember]
        [Alias("ToUserId")]
        public long ToUserId { get; set; }

        [DataMember]
        [Alias("RuleActionId")]
        public long RuleActionId { get; set; }

        [DataMember]
        [Alias("ExecutedActionId")]
        public string ExecutedActionId { get; set; }
        [DataMember]
        [Alias("ToEmailAddress")]
        public string ToEmailAddress { get; set; }

        [DataMember]
        [Alias("ContactName")]
        public string ContactName { get; set; }

        /// <summary>
        /// Several addresses sit in one string; nothing in this class splits or checks them.
        /// </summary>
        [DataMember]
        [Alias("CCEmailAddresses")]
        public string CCEmailAddresses { get; set; }

        [DataMember]
        [Alias("BCCEmailAddresses")]
        public string BCCEmailAddresses { get; set; }

        [DataMember]
        [Alias("FromEmailAddress")]
        public string FromEmailAddress { get; set; }

        [DataMember]
        [Alias("Code")]
        public string Code { get; set; }

        [DataMember]
        [Alias("MailHtmlBody")]
        public string MailHtmlBody { get; set; }

        [DataMember]
        [Alias("DeliveryReport")]
        public string DeliveryReport { get; set; }

        /// <summary>
        /// Contact id lists are held as strings, unlike the long ToUserId, and are copied unchanged
        /// into the request.
        /// </summary>
        [DataMember]
        [Alias("ToContactIds")]
        public string ToContactIds { get; set; }

        [DataMember]
        [Alias("CCContactIds")]
        public string CCContactIds { get; set; }

        [DataMember]
        [Alias("BCCContactIds")]
        public string BCCContactIds { get; set; }

        [DataMember]
        [Alias("MailStatus")]
        public string MailStatus { get; set; }

        [DataMember]
        [Alias("SeriesId")]
        public long SeriesId { get; set; }

        [DataMember]
        [Alias("SeriesName")]
        public string SeriesName { get; set; }

        [DataMember]
        [Alias("TemplateId")]
        public long TemplateId { get; set; }

        [DataMember]
        [Alias("MailAccountId")]
        public long MailAccountId { get; set; }

        /// <summary>
        /// Sent to the request as SettingName, so renaming either side must keep that pairing in
        /// ToRequest.
        /// </summary>
        [DataMember]
        [Alias("MailAccountName")]
        public string MailAccountName { get; set; }

        [DataMember]
        [Alias("ReplyToMail")]
        public string ReplyToMail { get; set; }

        [DataMember]
        [Alias("ReplyToMailId")]
        public long ReplyToMailId { get; set; }

        [DataMember]
        [Alias("BoxName")]
        public string BoxName { get; set; }

        [DataMember]
        [Alias("FilterShortCode")]
        public string FilterShortCode { get; set; }

        [DataMember]
        [Alias("AttachmentsCount")]
        public int AttachmentsCount { get; set; }
        [DataMember]
        [Alias("MessageId")]
        public string MessageId { get; set; }

        [DataMember]
        [Alias("DisplayName")]
        public string DisplayName { get; set; }

        [DataMember]
        [Alias("ConversationId")]
        public string ConversationId { get; set; }

        [DataMember]
        [Alias("IsMultiple")]
        public bool IsMultiple { get; set; }

        [DataMember]
        [Alias("IsConversation")]
        public bool IsConversation { get; set; }

        [DataMember]
        [Alias("ConversationCount")]
        public int ConversationCount { get; set; }

        [DataMember]
        [Alias("RefId")]
        public string RefId { get; set; }

        /// <summary>
        /// Not copied by ToRequest. Like EmailSendDate, it reads DateTime.MinValue when unset.
        /// </summary>
        [DataMember]
        [Alias("LastSyncDate")]
        public DateTime LastSyncDate { get; set; }

        [DataMember]
        [Alias("CreatedByName")]
        public string CreatedByName { get; set; }

        /// <summary>
        /// Must spell the same name as the Alias on the class. The two are separate literals, so
        /// change both together.
        /// </summary>
        public override string __TableName { get { return "GalmelioCommuncations_Mails"; } }
        /// <summary>
        /// Likewise must match MemberPK on DataProperties and the MailId alias.
        /// </summary>
        public override string __PkColumn { get { return "MailId"; } }
        /// <summary>
        /// Its names do not follow the declared properties one to one: MessageBody and emaillist,
        /// for instance, have no property of that name here.
        /// </summary>
        public enum Property
        {
            MailId,
            MessageBody,
            MessageSubject,
            MessageTypeId,
            SettingId,
            FromUserId,
            TenantId,
            RefGuid,
            VersionGuid,
            IsSystemGenerated,
            MessageStatusId,
            emaillist,
            RecipientStatusId,
            TaskStatusId,
            AccessTypeId,
            MessageUrl,
            MailBody,
            MailSubject,
            MailUrl,
            AssignedRoles,
            AssignedUsers,
            AssignedPortals,
            ToUserId,
            CreatedDate,
            BizContactId,
            EmailAddressId,
            EmailSendDate,
            ExecutedActionId
        }
        /// <summary>
        /// Builds a fresh list on each call, so a caller may add to it without affecting later
        /// calls. CreatedDate is given as a string, so a renamed column is not caught at compile
        /// time.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort("CreatedDate", SortOrder.Descending));

            return list;
        }
        /// <summary>
        /// Copies field by field into a new request and renames along the way. MailSubject becomes
        /// Subject, FromEmailAddress becomes FromEmail, ToEmailAddress becomes ToEmails, the CC and
        /// BCC addresses become CCEmails and BCCEmails, and MailAccountName becomes SettingName.
        /// _id, BizContactId, MailUrl, EmailAddressId, ToUserName, CreatedByPhotoUrl,
        /// ExecutedActionId, ContactName and LastSyncDate are left out and so do not reach the
        /// request.
        /// </summary>
        public Requests.Mail ToRequest()
        {
            // Strings are assigned by reference, but they are immutable, so later changes to
            // either object do not show in the other.
            Requests.Mail m = new Requests.Mail()
            {

                FromUserId = this.FromUserId,
                ToUserId = this.ToUserId,
                Subject = this.MailSubject,
                MailBody = this.MailBody,
                VersionGuid = this.VersionGuid,
                RuleActionId = this.RuleActionId,
                FromEmail = this.FromEmailAddress,
                ToEmails = this.ToEmailAddress,
                BCCEmails = this.BCCEmailAddresses,
                CCEmails = this.CCEmailAddresses,
                Code = this.Code,
                DeliveryReport = this.DeliveryReport,

                CreatedByName = this.CreatedByName,
                ToContactIds = this.ToContactIds,
                CCContactIds = this.CCContactIds,
                BCCContactIds = this.BCCContactIds,
                TemplateId = this.TemplateId,
                SeriesName = this.SeriesName,
                SeriesId = this.SeriesId,
                SettingName = this.MailAccountName,
                MailAccountId = this.MailAccountId,
                ReplyToMail = this.ReplyToMail,
                ReplyToMailId = this.ReplyToMailId,
                EmailSendDate = this.EmailSendDate,
                BoxName = this.BoxName,
                MailStatus = this.MailStatus,
                FilterShortCode = this.FilterShortCode,
                StatusId = this.StatusId,
                StatusName = this.StatusName,
                MailHtmlBody = this.MailHtmlBody,
                AttachmentsCount = this.AttachmentsCount,
                DisplayName = this.DisplayName,
                IsMultiple = this.IsMultiple,
                ConversationId = this.ConversationId,
                MailId = this.MailId,
                MessageId = this.MessageId,
                ConversationCount = this.ConversationCount,
                IsConversation = this.IsConversation,
                RefId = this.RefId
            };
            return m;
        }
    }
}
