using System.Text.Json.Serialization;
using Ellano.Platform.Utilities;
using Ellano.Platform.Data;
using Ellano.Core.Data;
using Ellano.Core.Utilities;
using Ellano.Platform.Core.Utilities;
using Ellano.Platform.Core;
using Ellano.Platform.Objects;
using System.Text.Json;


namespace CRM.Visitors.Request
{
    /// <summary>
    /// Visitor feedback request; inherits shared request fields from BaseRequest and adds no
    /// validation.
    /// </summary>
    public class VisitorRequest : BaseRequest
    {
       public string Comments { get; set; }
        /// <summary>
        /// Rating is free text, so no numeric range is enforced here.
        /// </summary>
        public string Rating { get; set; }
    }
}
