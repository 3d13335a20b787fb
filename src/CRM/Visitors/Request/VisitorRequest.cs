/*
 * Request type that extends BaseRequest with free-text comments and a rating.
 */
using System.Text.Json.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.Objects;
using System.Text.Json;


namespace CRM.Visitors.Request
{
    public class VisitorRequest : BaseRequest
    {
       public string Comments { get; set; }
        /// <summary>
        /// Stored as text, so this class checks no numeric format or range.
        /// </summary>
        public string Rating { get; set; }
    }
}
