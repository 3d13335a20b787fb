/*
 * Request carrying the four copy item fields that the CopyItem info's Property enum names.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Requests
{
    public class CopyItem : BaseRequest
    {
        public long CopyItemId { get; set; }

        public long TemplateId { get; set; }

        public string CopyItemName { get; set; }

        public int ItemIndex { get; set; }
    }
}
