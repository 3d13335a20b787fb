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
    /// The Class is SmsSender
    /// </summary>
    [DataContract]
    [Alias("vw_galmeliocommunications_smssendersinfo")]
    [DataProperties(MemberPK = "SmsSenderId", DynamicPks = "smssenderid=:smssenderid")]
    public partial class SmsSender : BaseInfo, IInfo
    {
        /// <summary>
        /// This Property provides SmsSender's SmsSenderId which is  the PK Field
        /// </summary>
        [DataMember]
        [Alias("smssenderid")]
        [Display(Name = "Id")]
        public long SmsSenderId { get; set; }

        /// <summary>
        /// This Property provides/sets SmsSender's SmsSenderName for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("smssendername")]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Display(Name = "SMSSender Name")]
        public string SmsSenderName { get; set; }

        /// <summary>
        /// This Property provides/sets SmsSender's OutGoingUrl for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("outgoingurl")]
        public string OutGoingUrl { get; set; }

        /// <summary>
        /// This Property provides/sets SmsSender's InComingUrl for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("incomingurl")]
        public string InComingUrl { get; set; }

        /// <summary>
        /// This Property provides/sets SmsSender's IsDefault for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("isdefault")]
        [Display(Name = "Is Default")]
        public bool IsDefault { get; set; }

        /// <summary>
        /// SmsProviderName comes from the providers table through the join in GetQuery; the
        /// outgoingurl and incomingurl values are also read from the provider, not from the sender
        /// row.
        /// </summary>
        [DataMember]
        [Alias("smsprovidername")]
        public string SmsProviderName { get; set; }

        [DataMember]
        [Alias("username")]
        public string UserName { get; set; }

        [DataMember]
        [Alias("password")]
        public string Password { get; set; }

        [DataMember]
        [Alias("apikey")]
        public string ApiKey { get; set; }

        [DataMember]
        [Alias("smsproviderid")]
        public long SmsProviderId { get; set; }


        /// <summary>
        /// This enumeration has the properties of SmsSender
        /// </summary>
        public enum Property
        {
            SmsSenderId,
            SmsTypeId,
            Username, 
            password,
            ApiKey,
            IsDefault,
            Name,
            TenantId,
            SmsProviderId
        }
        /// <summary>
        /// This Property provides/sets SmsSender's TableName which holds the Service 
        /// </summary>
        public string __TableName { get { return "vw_galmeliocommunications_smssendersinfo"; } }

        /// <summary>
        /// It is a method to get SmsSender's default sort
        /// </summary>
        /// <returns>returns SortList</returns> 
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            // Senders are sorted by name in descending order, Z before A.
            list.Add(new Sort("smssendername", SortOrder.Descending));
            return list;
        }


        /// <summary>
        /// Sender columns and provider columns are both selected; the URLs come from the provider,
        /// so every sender of one provider shows the same URLs.
        /// </summary>
        public override Select GetQuery()
        {
            string[] cols = new string[]
            {
                "galmeliocommunications_smssenders.smssenderid",
                "galmeliocommunications_smssenders.smssendername",
                "galmeliocommunications_smssenders.username",
                "galmeliocommunications_smssenders.password",
                "galmeliocommunications_smssenders.apikey",
                "galmeliocommunications_smssenders.isdefault",
                "galmeliocommunications_smssenders.smsproviderid",
                "galmeliocommunications_smssenders.tenantid",
                "galmeliocommunications_smssenders.versionguid",
                "galmeliocommunications_smssenders.statusid",
                "galmeliocommunications_smsproviders.smsprovidername",
                "galmeliocommunications_smsproviders.incomingurl",
                "galmeliocommunications_smsproviders.outgoingurl"
            };
            // The inner join drops senders whose smsproviderid has no matching provider.
            return new Select("galmeliocommunications_smssenders").Columns(cols)
              .InnerJoin("galmeliocommunications_smsproviders", Exp.EqColumns("galmeliocommunications_smssenders.smsproviderid" ,
              "galmeliocommunications_smsproviders.smsproviderid"));
        }
    }
}
