/*
 * Internal request for an import run, holding a file path and a physical path, a definition id,
 * the caller's identity, a reference guid string and tenant ids packed into one string.
 */
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Security.Principal;

namespace Ellano.Platform.Portability.Requests
{
    class ImportWorker : BaseRequest, IRequest
	{
		public string FilePath { get; set; }
		public string PhysicalPath { get; set; }
		public long DefinitionId { get; set; }
		public AppIdentity Identity { get; set; }
		public string RefGuid { get; set; }
		public string TenantIds { get; set; }
		/// <summary>
		/// Returns an empty response for any instance.
		/// </summary>
		public ActionResponse Validate(ActionRequest request)
        {
			return new ActionResponse();
        }
	}
}
