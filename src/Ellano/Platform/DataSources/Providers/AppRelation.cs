/*
 * A data contract that links an app, given by name and unique key, to a list of role setting keys
 * and the name of its primary-key column. It can be serialized both through DataContract and
 * through XML.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Providers
{
    [Serializable]
    [DataContract(Name = "AppRelation", Namespace = "http://contracts.example/types/2017/02/")]

    public class AppRelation
    {

        [DataMember]
        [XmlElement(ElementName = "AppName")]
        public string AppName { get; set; }

        [DataMember]
        [XmlElement(ElementName = "AppUniqueKey")]
        public UniqueKey AppUniqueKey { get; set; }

        /// <summary>
        /// No initializer, so the list is null until it is set or deserialized.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "RoleSetting")]
        public List<UniqueKey> RoleSetting { get; set; }

        [DataMember]
        [XmlElement(ElementName = "PkColumn")]
        public string PkColumn { get; set; }
    }
}
