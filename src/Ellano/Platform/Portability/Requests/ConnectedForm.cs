/*
 * Request carrying the ids of a connected form, its form and its portability provider, plus an
 * integer Index.
 */
using System;
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Portability.Requests
{
    public class ConnectedForm : BaseRequest, IRequest
    {
        public long ConnectedFormId { get; set; }
        public long FormId { get; set; }
        public long PortabilityProviderId { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// Performs no checks and returns a fresh ActionResponse, so zero ids and any Index are
        /// accepted.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }
    }
}
