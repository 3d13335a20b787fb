using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ellano.Data.Attribute;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using DataType = System.ComponentModel.DataAnnotations.DataType;

namespace Ellano.Platform.Communications.Infos
{
    /// <summary>
    /// The Class is Recipient
    /// </summary>
    [DataContract]
    [Alias("vw_EllanoCommunications_MessageRecipientsInfo")]
    [DataProperties(MemberPK = "ContactId", DynamicPks = "contactid=:contactid")]

    public partial class Recipient : BaseInfo, IInfo
    {
        /// <summary>
        /// This Property provides Recipient's ContactId which holds the unique identity value of DbType long
        /// </summary>
        [DataMember]
        [Alias("toid")]
        [PrimaryKey]
        [Spitem(Type = SpitemType.Get)]
        public long ContactId { get; set; }

        /// <summary>
        /// This Property provides/sets Recipient's PhoneNumber which holds the  of DbType long
        /// </summary>
        [DataMember]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Alias("phonenumber")]
        [DataType(DataType.PhoneNumber, ErrorMessage = "PhoneNumberInvalidMessage")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// This Property provides/sets Recipient's EmailAddress which holds the  of DbType String
        /// </summary>
        [DataMember]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Alias("emailaddress")]
        [DataType(DataType.EmailAddress, ErrorMessage = "EmailAddressInvalidMessage")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// This Property provides/sets Recipient's TableName which holds the Service of DbType String
        /// </summary>
        public string __TableName { get { return "vw_EllanoCommunications_MessageRecipientsInfo"; } }

        /// <summary>
        /// Adds ToUserId to the base user columns and marks it as an employee column.
        /// </summary>
        public override List<UserColumn> GetUserColumns()
        {
            List<UserColumn> userColumns = base.GetUserColumns();
            userColumns.Add(new UserColumn() { ColumnName = "ToUserId", IsEmployee = true });

            return userColumns;
        }

        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            // Sorts by RecipientStatusId, which this class does not declare.
            list.Add(new Sort("RecipientStatusId", SortOrder.Ascending));
            return list;
        }
    }
}
