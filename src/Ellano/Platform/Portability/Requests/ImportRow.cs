/*
 * Request tying one import row to a table id and record id within an import; Validate accepts it
 * unchecked.
 */
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Portability.Infos;

namespace Ellano.Platform.Portability.Requests
{
    public class ImportRow : BaseRequest, IRequest
    {
		public long ImportRowId { get; set; }
        public int TableId { get; set; }
        public int RecordId { get; set; }
		public long ImportId { get; set; }
		public ActionResponse Validate(ActionRequest request)
        {
			return new ActionResponse();
        }
	}
}
