using Ellano.Platform.Keys;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Ellano.Platform.Objects;

namespace Ellano.Platform.DataSources.Providers
{
    /// <summary>
    /// A setting name paired with its chosen value, stored as text.
    /// </summary>
    public class Setting
    {
        #region Properties

        /// <summary>
        /// This method will be used to get and set SettingName value
        /// </summary>
 
        [DataMember]
        [XmlElement(ElementName = "SettingName")]
        public string SettingName { get; set; }
        /// <summary>
        /// This method will be used to get and set Value value
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "Value")]
        public string Value { get; set; }
        #endregion Properties
    }
}
