/*
 * Describes one recipient row of a mail as a data-contract entity whose properties map by Alias to
 * columns of the table named on the class. MailRecipientId is marked as an identity primary key,
 * and GetDefaultSort orders newest first by CreatedDate.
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
    [Alias("GalmelioCommunications_MailRecipients")]
    [DataProperties(MemberPK = "MailRecipientId")]
    public partial class MailRecipient : NBaseInfo, IInfo
    {
        /// <summary>
        /// Until a value is assigned, a new object reads 0 here, since long defaults to zero.
        /// </summary>
        [DataMember]
        [Alias("MailRecipientId")]
        [PrimaryKey(IsIdentity = true)]
        public long MailRecipientId { get; set; }
        /// <summary>
        /// A long here, while Mail.MessageId is a string, so the two need conversion before
        /// comparing.
        /// </summary>
        [DataMember]
        [Alias("MessageId")]
        public long MessageId { get; set; }
        [DataMember]
        [Alias("AddlDetails")]
        public string AddlDetails { get; set; }
        [DataMember]
        [Alias("RecipientTypeId")]
        public Int32 RecipientTypeId { get; set; }
        [DataMember]
        [Alias("RecipientStatusId")]
        public Int32 RecipientStatusId { get; set; }
        /// <summary>
        /// Non-nullable, so a row with no view date reads DateTime.MinValue rather than null.
        /// </summary>
        [DataMember]
        [Alias("ViewedDate")]
        public DateTime ViewedDate { get; set; }
        [DataMember]
        [Alias("ToUserId")]
        public long ToUserId { get; set; }

        [DataMember]
        [Alias("ToUserName")]
        public string ToUserName { get; set; }



        /// <summary>
        /// Must spell the same name as the class Alias, and __PkColumn below must match MemberPK.
        /// </summary>
        public override string __TableName { get { return "GalmelioCommunications_MailRecipients"; } }
        public override string __PkColumn { get { return "MailRecipientId"; } }
        public enum Property
        {
            MailRecipientId,
            MessageId,
            ToUserId,
            AddlDetails,
            RecipientTypeId,
            RecipientStatusId,
            ViewedDate
        }
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort("CreatedDate", SortOrder.Descending));

            return list;
        }
    }
}
