/*
 * Partial request that ties an app and a doctype to three long property ids for source id, source
 * text and destination id.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public partial class ManipulationSettings : BaseRequest, IRequest
    {
        public long ManipulationSettingId { get; set; }
        public long AppId { get; set; }
        public long DoctypeId { get; set; }
        public long SrcIdProperty { get; set; }
        public long SrcTextProperty { get; set; }
        public long DstIdProperty { get; set; }
    }
}
