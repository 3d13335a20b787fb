/*
 * A request for one named setting of a data source provider. Validate returns null.
 */
using System;
using System.Xml.Serialization;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataSourceSetting : BaseRequest
    {
        public long SettingId { get; set; }
        public string SettingName { get; set; }
        /// <summary>
        /// The setting value is a long, so only numeric values fit.
        /// </summary>
        public long SettingValue { get; set; }
        public long DataSourceProviderId { get; set; }

        public ActionResponse Validate(ActionRequest request) { return null; }
    }
}
