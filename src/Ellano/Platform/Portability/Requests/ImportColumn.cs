/*
 * Request tying one import column name to a form property of a form for a portability provider,
 * with a default value, an IsDefault flag, a unique id and custom JSON text.
 */
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Portability.Infos;

namespace Ellano.Platform.Portability.Requests
{
    public class ImportColumn : BaseRequest, IRequest
    {
        public long ImportColumnId { get; set; }
        public string ColumnName { get; set; }
        public long FormPropertyId { get; set; }
        public long FormId { get; set; }
        public string UniqueId { get; set; }
        public string CustomJson { get; set; }
        public string DefaultValue { get; set; }
        public bool IsDefault { get; set; }
        public long PortabilityProviderId { get; set; }
        /// <summary>
        /// Returns an empty response without reading any field, so a null ColumnName or
        /// FormPropertyId of zero is accepted.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return new ActionResponse();
        }
    }
}
