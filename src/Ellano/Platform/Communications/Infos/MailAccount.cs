using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ellano.Data.Attribute;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Infos
{
    /// <summary>
    /// The Class is MailAccount
    /// </summary>
    [DataContract]
    [Alias("galmeliocommunications_mailaccounts")]
    [DataProperties(MemberPK = "MailAccountId", DynamicPks = "mailaccountid=:mailaccountid")]
    public partial class MailAccount : BaseInfo, IInfo
    {
        /// <summary>
        /// This Property provides MailAccount's MailAccountId which is  the PK Field
        /// </summary>
        [DataMember]
        [Alias("mailaccountid")]
        [Display(Name = "Id")]
        public long MailAccountId { get; set; }

        /// <summary>
        /// This Property provides/sets MailAccount's UserName for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("username")]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Display(Name = "MailAccountUserName")]
        public string UserName { get; set; }

        /// <summary>
        /// This Property provides/sets MailAccount's Password for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("password")]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Display(Name = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// This Property provides/sets MailAccount's IsDefault for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("isdefault")]
        [Display(Name = "Is Default")]
        public bool IsDefault { get; set; }

        /// <summary>
        /// This Property provides/sets MailAccount's MailServerId for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("mailserverid")]
        [Display(Name = "Mail Server")]
        public long MailServerId { get; set; }
        /// <summary>
        /// Filled only through the join in GetQuery, not stored in the accounts table.
        /// </summary>
        [DataMember]
        [Alias("servername")]
        [Display(Name = "ServerName")]
        public string ServerName { get; set; }

        /// <summary>
        /// This enumeration has the properties of MailAccount
        /// </summary>
        public enum Property
        {
            MailAccountId,
            Name,
            IsDefault,
            MailServerId
        }

        /// <summary>
        /// This Property provides/sets MailAccount's TableName which holds the Service 
        /// </summary>
        public string __TableName { get { return "galmeliocommunications_mailaccounts"; } }

        /// <summary>
        /// It is a method to get MailAccount's default sort
        /// </summary>
        /// <returns>returns SortList</returns> 
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            // Accounts are listed alphabetically by UserName.
            list.Add(new Sort("UserName", SortOrder.Ascending));
            return list;
        }
        /// <summary>
        /// The query joins the server table so each account row carries the servername of its
        /// server; ServerName has no column of its own in the accounts table.
        /// </summary>
        public override Select GetQuery()
        {
            // Column names are fully qualified because both joined tables hold a mailserverid
            // column.
            System.String[] cols = new System.String[]
            {
                "galmeliocommunications_mailaccounts.mailaccountid",
                "galmeliocommunications_mailaccounts.username",
                "galmeliocommunications_mailaccounts.password",
                "galmeliocommunications_mailaccounts.isdefault",
                "galmeliocommunications_mailaccounts.mailserverid",
                "galmeliocommunications_mailaccounts.tenantid",
                "galmeliocommunications_mailaccounts.versionguid",
                "galmeliocommunications_mailaccounts.statusid",
                "galmeliocommunications_mailservers.servername"
            };
            // With a left outer join, an account whose mailserverid matches no server row is kept
            // in the result with an empty servername, including one whose id is still zero.
            return new Select(__TableName).Columns(cols)
            .LeftOuterJoin("galmeliocommunications_mailservers", Exp.EqColumns("galmeliocommunications_mailaccounts.mailserverid", "galmeliocommunications_mailservers.mailserverid"));
        }
    }
}
