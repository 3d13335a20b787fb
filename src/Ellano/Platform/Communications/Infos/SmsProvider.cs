using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ellano.Data.Attribute;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Infos
{
    /// <summary>
    /// The Class is SmsProvider
    /// </summary>
    [DataContract]
    [Alias("galmeliocommunications_smsproviders")]
    [DataProperties(MemberPK = "SmsProviderId", DynamicPks = "smsproviderid=:smsproviderid")]
    public partial class SmsProvider : BaseInfo, IInfo
    {
        /// <summary>
        /// This Property provides SmsProvider's SmsProviderId which is  the PK Field
        /// </summary>
        [DataMember]
        [Alias("smsproviderid")]
        [Display(Name = "Id")]
        public long SmsProviderId { get; set; }

        /// <summary>
        /// This Property provides/sets SmsProvider's SmsProviderName for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("smsprovidername")]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [Display(Name = "SMSProvider Name")]
        public string SmsProviderName { get; set; }

        /// <summary>
        /// This Property provides/sets SmsProvider's OutGoingUrl for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("outgoingurl")]
        public string OutGoingUrl { get; set; }

        /// <summary>
        /// This Property provides/sets SmsProvider's InComingUrl for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("incomingurl")]
        public string InComingUrl { get; set; }
		
		 

         /// <summary>
        /// This Property provides/sets SmsProvider's SeriesId for forPropertyPurpose
        /// </summary>
        [DataMember]
        [Alias("seriesid")]
        [Required(ErrorMessage = "RequiredValidationMessage")]
        public long SeriesId { get; set; }



        /// <summary>
        /// Code has no Required rule, unlike SmsProviderName and SeriesId.
        /// </summary>
        [DataMember]
        [Alias("code")]
        public string Code { get; set; }


        /// <summary>
        /// This enumeration has the properties of SmsProvider
        /// </summary>
        public enum Property
        {
            SmsProviderId,
            SmsProviderName,
            VersionGuid,
            OutUrlFormat,
            InUrlFormat,
            TenantId,
            UniqueId,
            StatusId
        }
        /// <summary>
        /// This Property provides/sets SmsProvider's TableName which holds the Service 
        /// </summary>
        public string __TableName { get { return "galmeliocommunications_smsproviders"; } }

        /// <summary>
        /// Most recently updated first, by LastUpdatedDate from the base type.
        /// </summary>
        public SortList GetDefaultSort()
        {
           SortList list = new SortList();
            list.Add(new Sort("LastUpdatedDate", SortOrder.Descending));
            return list;
        }
    }
}
