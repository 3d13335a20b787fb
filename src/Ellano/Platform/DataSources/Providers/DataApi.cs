using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Ellano.Platform.Objects;
using Ellano.Platform.Keys;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Integrations.Enums;
using Ellano.Data.Sql;
using Ellano.Platform.Data.Enums;
using ApiType = Ellano.Platform.DataSources.Enums.ApiType;

namespace Ellano.Platform.DataSources.Providers
{
    /// <summary>
    /// Exported definition of a callable API. The XML element names make up the exchange format, so
    /// they must stay the same even where the casing differs from the property names.
    /// </summary>
    [Serializable]
    [DataContract(Name = "DataApi", Namespace = "http://contracts.example/types/2017/02/")]
    public class DataApi : BaseProvider
    {
        #region Properties

        /// <summary>
        /// This method will be used to get and set DataApiUniqueId value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "DataApiUniqueId")]
        public UniqueKey DataApiUniqueId { get; set; }
        /// <summary>
        /// This method will be used to get and set ApiName value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "ApiName")]
        public string ApiName { get; set; }
        /// <summary>
        /// This method will be used to get and set PackageName value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "PackageName")]
        public string PackageName { get; set; }
        /// <summary>
        /// This method will be used to get and set AppName value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "AppName")]
        public string AppName { get; set; }
        /// <summary>
        /// This method will be used to get and set ModuleName value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "ModuleName")]
        public string ModuleName { get; set; }
        /// <summary>
        /// This method will be used to get and set MethodName value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "MethodName")]
        public string MethodName { get; set; }
        /// <summary>
        /// This method will be used to get and set InstalledAppUniqueId value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "InstalledAppUniqueId")]
        public string InstalledAppUniqueId { get; set; }
        /// <summary>
        /// This method will be used to get and set ExecutionType value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "executionType")]
        public ExecutionType ExecutionType { get; set; }
        /// <summary>
        /// This method will be used to get and set RequestTypeId value
        /// </summary>
      
        [DataMember]
        [XmlElement(ElementName = "RequestType")]
        public RequestType RequestType { get; set; }

        /// <summary>
        /// Key of the method provider that runs this API.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "MethodProviderUniqueId")]
        public UniqueKey MethodProviderUniqueId { get; set; }
        /// <summary>
        /// This method will be used to get and set SystemName value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "SystemName")]
        public string SystemName { get; set; }
        /// <summary>
        /// This method will be used to get and set Report value
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "report")]
        public Report Report { get; set; }
        /// <summary>
        /// This method will be used to get and set Form value
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "form")]
        public FormExport Form { get; set; }
        /// <summary>
        /// This method will be used to get and set FormUniqueId value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "FormUniqueId")]
        public UniqueKey FormUniqueId { get; set; }
        /// <summary>
        /// This method will be used to get and set Description value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
        /// <summary>
        /// This method will be used to get and set MappingJson value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "MappingJson")]
        public string MappingJson { get; set; }
        /// <summary>
        /// This method will be used to get and set ParamName1 value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ParamName1")]
        public string ParamName1 { get; set; }
        /// <summary>
        /// This method will be used to get and set ParamName2 value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ParamName2")]
        public string ParamName2 { get; set; }
        /// <summary>
        /// This method will be used to get and set ParamName3 value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ParamName3")]
        public string ParamName3 { get; set; }
        /// <summary>
        /// This method will be used to get and set ParamName4 value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ParamName4")]
        public string ParamName4 { get; set; }
        /// <summary>
        /// This method will be used to get and set ParamName5 value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ParamName5")]
        public string ParamName5 { get; set; }
        /// <summary>
        /// This method will be used to get and set ParamName6 value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ParamName6")]
        public string ParamName6 { get; set; }
        /// <summary>
        /// This method will be used to get and set ParamName7 value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ParamName7")]
        public string ParamName7 { get; set; }
        /// <summary>
        /// This method will be used to get and set ParamName8 value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ParamName8")]
        public string ParamName8 { get; set; }

        /// <summary>
        /// This method will be used to get and set StaticFilter value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "StaticFilter")]
        public string StaticFilter { get; set; }
        /// <summary>
        /// This method will be used to get and set ApiTypeId value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "apiType")]
        public ApiType ApiType { get; set; }


        /// <summary>
        /// The element name "haveIdValue" differs from the property name HasIdValue. Changing
        /// either one breaks existing exports.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "haveIdValue")]
        public bool HasIdValue { get; set; }

        #endregion Properties
    }
}
