/*
 * Describes one SMS record for reading and data-contract serialization, and every property pairs
 * DataMember with an Alias equal to its own name. The table is named in both the class Alias and
 * the __TableName override. The key SmsId is named in DataProperties, in the key property's Alias
 * and in the __PkColumn override of NBaseInfo. The Property enum offers names for filtering, and
 * GetDefaultSort puts the newest rows first.
 */
using System;
using System.Runtime.Serialization;
using Ellano.Data.Attribute;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Infos
{
    [DataContract]
    [Alias("GalmelioCommuncations_SMS")]
    [DataProperties(MemberPK="SmsId")]
    public partial class Sms : NBaseInfo, IInfo
    {
        /// <summary>
        /// The key is a string here, though SmsProviderId and SmsSenderId, the keys it points to,
        /// are longs.
        /// </summary>
        [DataMember]
        [Alias("SmsId")]
        public string SmsId { get; set; }

        /// <summary>
        /// SmsProviderId and SmsSenderId are plain longs, so a record without them reads as zero
        /// rather than null.
        /// </summary>
        [DataMember]
        [Alias("SmsProviderId")]
        public long SmsProviderId { get; set; }
        [DataMember]
        [Alias("SmsSenderId")]
        public long SmsSenderId { get; set; }
        [DataMember]
        [Alias("SmsBody")]
        public string SmsBody { get; set; }
		/// <summary>
		/// FromUserId and ToUserId sit beside the separate name strings FromUserName and
		/// ToUserName, and nothing here fills one from the other.
		/// </summary>
		[DataMember]
        [Alias("FromUserId")]
        public long FromUserId { get; set; }

        [DataMember]
        [Alias("ToUserId")]
        public long ToUserId { get; set; }

        /// <summary>
        /// ToPhoneNumber is its own string, and no logic here ties it to ToUserId.
        /// </summary>
        [DataMember]
        [Alias("ToPhoneNumber")]
        public string ToPhoneNumber { get; set; }

        [DataMember]
        [Alias("DeliveryReport")]
        public string DeliveryReport { get; set; }

        [DataMember]
        [Alias("IsSystemGenerated")]
        public bool IsSystemGenerated { get; set; }

        [DataMember]
        [Alias("RuleActionId")]
        public long RuleActionId { get; set; }

        /// <summary>
        /// ExecutedActionId is a string while RuleActionId is a long; the task model splits the two
        /// the same way.
        /// </summary>
        [DataMember]
        [Alias("ExecutedActionId")]
        public string ExecutedActionId { get; set; }

        /// <summary>
        /// ExecuteStatusId and RecipientStatusId are bare ints with no enum type, so any integer is
        /// accepted.
        /// </summary>
        [DataMember]
        [Alias("ExecuteStatusId")]
        public int ExecuteStatusId { get; set; }

        [DataMember]
        [Alias("RecipientStatusId")]
        public int RecipientStatusId { get; set; }

        /// <summary>
        /// RecipientStatus is a separate string stored beside RecipientStatusId, not derived from
        /// it.
        /// </summary>
        [DataMember]
        [Alias("RecipientStatus")]
        public string RecipientStatus { get; set; }

        [DataMember]
        [Alias("FromUserName")]
        public string FromUserName { get; set; }
        [DataMember]
        [Alias("ToUserName")]
        public string ToUserName { get; set; }

        [DataMember]
        [Alias("SeriesName")]
        public string SeriesName { get; set; }

        /// <summary>
        /// SeriesName, ProviderName, TemplateName and SenderName are name fields stored beside
        /// their ids; nothing here keeps them in step with the rows they name.
        /// </summary>
        [DataMember]
        [Alias("ProviderName")]
        public string ProviderName { get; set; }

        /// <summary>
        /// SendDate is a non-nullable DateTime, so a row with no value reads as DateTime.MinValue,
        /// not null.
        /// </summary>
        [DataMember]
        [Alias("SendDate")]
        public DateTime SendDate { get; set; }

        [DataMember]
        [Alias("TemplateName")]
        public string TemplateName { get; set; }

        [DataMember]
        [Alias("TemplateId")]
        public long TemplateId { get; set; }

        [DataMember]
        [Alias("Description")]
        public string Description { get; set; }
        /// <summary>
        /// Pk_Id is a string like SmsId, and the class does not set it from SmsId.
        /// </summary>
        [DataMember]
        [Alias("Pk_Id")]
        public string Pk_Id { get; set; }
        [DataMember]
        [Alias("SenderName")]
        public string SenderName { get; set; }
        [DataMember]
        [Alias("Url")]
        public string Url { get; set; }

        /// <summary>
        /// Copies the class Alias, spelling included, and must change with it.
        /// </summary>
        public override string __TableName { get { return "GalmelioCommuncations_SMS"; } }
        /// <summary>
        /// This returns the same name as DataProperties' MemberPK and the key property's Alias, so
        /// keep all three equal when renaming.
        /// </summary>
        public override string __PkColumn { get { return "SmsId"; } }
       
        /// <summary>
        /// Several names here, such as MessageTypeId and AssignedPortals, have no property in this
        /// class.
        /// </summary>
        public enum Property
        {
            SmsId,
            MessageTypeId,
            SenderId,
            FromUserId,
            TenantId,
            RefGuid,
            VersionGuid,
            IsSystemGenerated,
            MessageStatusId,
            RecipientStatusId,
            TaskStatusId,
            AccessTypeId,
            MessageUrl,
            AssignedRoles,
            AssignedUsers,
            AssignedPortals,
            ToUserId,
            /// <summary>
            /// CreatedDate is also the field GetDefaultSort orders by.
            /// </summary>
            CreatedDate,
            ExecutedActionId
        }
        /// <summary>
        /// Builds a new SortList on each call, so a caller may add sorts to it without changing
        /// later results.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            // Newest first by CreatedDate, taken from the base type.
            list.Add(new Sort("CreatedDate", SortOrder.Descending));

            return list;
        }
    }
}
