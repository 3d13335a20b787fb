using Ellano.Platform.Keys;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Ellano.Platform.Objects;

namespace Ellano.Platform.DataSources.Providers
{
    /// <summary>
    /// A choice label paired with the stored value.
    /// </summary>
    public class SettingValue
    {
        #region Properties

        /// <summary>
        /// This method will be used to get and set DisplayText value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "DisplayText")]
        public string DisplayText { get; set; }
        /// <summary>
        /// This method will be used to get and set Value value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "Value")]
        public string Value { get; set; }
        #endregion Properties
    }
}
