/*
 * Request shape for one source setting value. It is tied to a source and an installed app, and
 * carries a reference guid plus source, reference and document ids.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Requests
{

    [Serializable]
    public class SourceSetting : BaseRequest, IRequest
    {
        public long SourceSettingId { get; set; }
        public long SourceId { get; set; }
        public long InstalledAppId { get; set; }
        public string RefGuid { get; set; }
        public string Value { get; set; }
        public long RefSourceId { get; set; }

        public long RefId { get; set; }
        public long DocTypeId { get; set; }
        public long DocPropertyId { get; set; }
    }
}
