using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Providers
{
    /// <summary>
    /// This class is used to define datalist
    /// </summary>
    [DataContract(Name = "DataList", Namespace = "http://contracts.example/types/2017/02/")]

    public class DataList : BaseProvider
    {
        #region Properties

    
        /// <summary>
        /// This method will be used to get and set DataListId value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "DataListId")]

        public long DataListId { get; set; }
        /// <summary>
        /// This method will be used to get and set DataListName value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "DataListName")]

        public string DataListName { get; set; }
        /// <summary>
        /// This method will be used to get and set DataListType value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "DataListType")]

        public int DataListType { get; set; }
        /// <summary>
        /// This method will be used to get and set UniqueId value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "UniqueId")]

        public UniqueKey UniqueId { get; set; }
        /// <summary>
        /// This method will be used to get and set DataSourceId value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "DataSourceId")]

        public long DataSourceId { get; set; }
        /// <summary>
        /// This method will be used to get and set QueryString value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "QueryString")]

        public string QueryString { get; set; }
        /// <summary>
        /// This method will be used to get and set QueryType value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "QueryType")]

        public long QueryType { get; set; }
        /// <summary>
        /// This method will be used to get and set SearchColumns value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "SearchColumns")]

        public string SearchColumns { get; set; }

        /// <summary>
        /// This method will be used to get and set ContactColumns value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ContactColumns")]

        public string ContactColumns { get; set; }
        /// <summary>
        /// This method will be used to get and set Parameters value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "Parameters")]

        public string Parameters { get; set; }
        /// <summary>
        /// This method will be used to get and set StartingDate value
        /// </summary>

        [DataMember(Name = "StartingDate")]
        [XmlElement(ElementName = "StartingDate")]

        public DateTime StartingDate { get; set; }
        /// <summary>
        /// This method will be used to get and set TenureType value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "TenureType")]

        public string TenureType { get; set; }
        /// <summary>
        /// This method will be used to get and set TenureTypeId value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "TenureTypeId")]

        public int TenureTypeId { get; set; }
        /// <summary>
        /// This method will be used to get and set TenureValue value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "TenureValue")]

        public long TenureValue { get; set; }
        /// <summary>
        /// This method will be used to get and set NextRunDate value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "NextRunDate")]

        public DateTime? NextRunDate { get; set; }
        /// <summary>
        /// This method will be used to get and set StoredProcedureName value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "StoredProcedureName")]

        public string StoredProcedureName { get; set; }
        /// <summary>
        /// This method will be used to get and set FlatTableName value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "FlatTableName")]

        public string FlatTableName { get; set; }
        /// <summary>
        /// This method will be used to get and set IsFlatTable value
        /// </summary>

        [DataMember(Name = "IsFlatTable")]
        [XmlElement(ElementName = "IsFlatTable")]

        public bool IsFlatTable { get; set; }
        /// <summary>
        /// This method will be used to get and set Scheduler value
        /// </summary>

        [DataMember(Name = "Scheduler")]
        [XmlElement(ElementName = "Scheduler")]

        public bool Scheduler { get; set; }

        /// <summary>
        /// OnEvent is the only trigger flag here that has no match on the request DataList.
        /// </summary>
        [DataMember(Name = "OnEvent")]
        [XmlElement(ElementName = "OnEvent")]
        public bool OnEvent { get; set; }
        /// <summary>
        /// This method will be used to get and set SortBy value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "SortBy")]

        public string SortBy { get; set; }
        /// <summary>
        /// This method will be used to get and set IsStoredProcedure value
        /// </summary>

        [DataMember(Name = "IsStoredProcedure")]
        [XmlElement(ElementName = "IsStoredProcedure")]

        public bool IsStoredProcedure { get; set; }
        /// <summary>
        /// This method will be used to get and set ProviderClass value
        /// </summary>

        [DataMember]
        [XmlElement(ElementName = "ProviderClass")]

        public string ProviderClass { get; set; }
        /// <summary>
        /// This method will be used to get and set DataListDocProperties value
        /// </summary>

        [DataMember(Name = "DataListDocProperties")]
        [XmlElement(ElementName = "DataListDocProperties")]
        public List<DataListColumn> DataListColumns { get; set; }
        /// <summary>
        /// This method will be used to get and set IsWhere value
        /// </summary>

        [DataMember(Name = "IsWhere")]
        [XmlElement(ElementName = "IsWhere")]

        public bool IsWhere { get; set; }
        /// <summary>
        /// This method will be used to get and set IsInternalDataList value
        /// </summary>

        [DataMember(Name = "IsInternalDataList")]
        [XmlElement(ElementName = "IsInternalDataList")]

        public bool IsInternalDataList { get; set; }
        /// <summary>
        /// This method will be used to get and set HasIdentityFilter value
        /// </summary>

        [DataMember(Name = "HasIdentityFilter")]
        [XmlElement(ElementName = "HasIdentityFilter")]
        public bool HasIdentityFilter { get; set; }

        /// <summary>
        /// A common list is shared rather than tied to a single installed app.
        /// </summary>
        [DataMember(Name = "IsCommon")]
        [XmlElement(ElementName = "IsCommon")]
        public bool IsCommon { get; set; }

        [DataMember(Name = "CustomFilters")]
        [XmlElement(ElementName = "CustomFilters")]
        public string CustomFilters { get; set; }
        /// <summary>
        /// This method will be used to get and set IsAutoData value
        /// </summary>

        [DataMember(Name = "IsAutoData")]
        [XmlElement(ElementName = "IsAutoData")]
        public bool IsAutoData { get; set; }
        #endregion Properties
    }
}
