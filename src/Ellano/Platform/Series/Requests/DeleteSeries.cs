/*
 * Carries the identifiers of a series to delete; its Validate does no checks and always returns
 * null.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Series.Requests
{
    [Serializable]
    public class DeleteSeries : BaseRequest, IRequest
    {
        public long SeriesId { get; set; }

        public string SeriesName { get; set; }

        public string Description { get; set; }

        public long InstalledPageId { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
