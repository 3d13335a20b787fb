/*
 * Request carrying the inputs of an export run: a report id, a date range, portal, lob and tenant
 * ids, the caller's identity, a filter expression, an auto-download flag and a file path.
 */
using System;
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Security.Principal;

namespace Ellano.Platform.Portability.Requests
{
    public class ExportWorker : BaseRequest, IRequest
	{
		public long ReportId { get; set; }
		public DateTime FromDate { get; set; }
		public DateTime ToDate { get; set; }
		public long PortalId { get; set; }
		public long LobId { get; set; }
		public long TenantId { get; set; }
		public AppIdentity Identity { get; set; }
		public Exp Filter { get; set; }
		public bool AutoDownLoad { get; set; }
		public string FilePath { get; set; }
		/// <summary>
		/// Checks nothing and returns a fresh ActionResponse, so a FromDate later than ToDate is
		/// accepted here.
		/// </summary>
		public ActionResponse Validate(ActionRequest request)
        {
			return new ActionResponse();
        }
	}
}
