using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ellano.Data.Attribute;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Infos
{
    /// <summary>
    /// The Class is MailServer
    /// </summary>
    [DataContract]
    [Alias("galmeliocommunications_mailservers")]
    [DataProperties(MemberPK = "MailServerId", DynamicPks = "mailserverid=:mailserverid")]
    public partial class MailServer : BaseInfo, IInfo
    {
        /// <summary>
        /// This Property provides MailServer's MailServerId which is  the PK Field
        /// </summary>
        [DataMember]
        [Alias("mailserverid")]
        [Display(Name = "Id")]
        public long MailServerId { get; set; }

        /// <summary>
        /// This Property provides/sets MailServer's ServerName for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("servername")]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Display(Name = "MailServerName")]
        public string ServerName { get; set; }

        /// <summary>
        /// This Property provides/sets MailServer's OutServerName for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("outservername")]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Display(Name = "OutServerName")]
        public string OutServerName { get; set; }

        /// <summary>
        /// This Property provides/sets MailServer's InServerName for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("inservername")]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Display(Name = "InServerName")]
        public string InServerName { get; set; }


        /// <summary>
        /// The in and out sides of a server each keep their own auth type, plain port and SSL port,
        /// so incoming and outgoing traffic can be set up apart.
        /// </summary>
        [DataMember]
        [Alias("outauthtypeid")]
        public int OutAuthTypeId { get; set; }

        [DataMember]
        [Alias("inauthtypeid")]
        public int InAuthTypeId { get; set; }

        [DataMember]
        [Alias("inportno")]

        public int InPortNo { get; set; }

        [DataMember]
        [Alias("outportno")]
        public int OutPortNo { get; set; }

        [DataMember]
        [Alias("insslportno")]
        public int InSslPortNo { get; set; }

        /// <summary>
        /// The column name has an underscore that the incoming twin insslportno lacks; the alias
        /// must stay exactly as the column is named.
        /// </summary>
        [DataMember]
        [Alias("outssl_portno")]
        public int OutSslPortNo { get; set; }

        /// <summary>
        /// RequiresSsl is stored with no rule tying it to the SSL port fields.
        /// </summary>
        [DataMember]
        [Alias("requiresssl")]
        public bool RequiresSsl { get; set; }

        [DataMember]
        [Alias("servertypeid")]
        public int ServerTypeId { get; set; }

        [DataMember]
        [Alias("isdefaultcredentials")]
        public bool IsDefaultCredentials { get; set; }

        /// <summary>
        /// This enumeration has the properties of MailServer
        /// </summary>
        public enum Property
        {
            MailServerId,
            Name,
            OutServerName,
            InServerName,
            ServerTypeId
        }
        /// <summary>
        /// This Property provides/sets MailServer's TableName which holds the Service 
        /// </summary>
        public string __TableName { get { return "galmeliocommunications_mailservers"; } }

        /// <summary>
        /// It is a method to get MailServer's default sort
        /// </summary>
        /// <returns>returns SortList</returns> 
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            // Servers are listed alphabetically by ServerName.
            list.Add(new Sort("ServerName", SortOrder.Ascending));
            return list;
        }
    }
}
