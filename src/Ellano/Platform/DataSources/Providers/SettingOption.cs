using Ellano.Platform.Keys;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Ellano.Platform.Objects;

namespace Ellano.Platform.DataSources.Providers
{
    /// <summary>
    /// One selectable setting together with its allowed values.
    /// </summary>
    public class SettingOption
    {
        #region Properties

        /// <summary>
        /// This method will be used to get and set SettingName value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "SettingName")]
        public string SettingName { get; set; }
        /// <summary>
        /// This method will be used to get and set UniqueId value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "UniqueId")]
        public UniqueKey UniqueId { get; set; }
        /// <summary>
        /// This method will be used to get and set Values value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "Values")]
        public List<SettingValue> Values { get; set; }
        #endregion Properties
    }
}
