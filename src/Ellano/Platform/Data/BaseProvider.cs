/*
 * Abstract base giving providers a remote id, user-defined flag and status id.
 */
using Ellano.Data;

namespace Ellano.Platform.Data
{
    public abstract class BaseProvider
    {
        public string RemoteId { get; set; }
        public bool IsUserDefined { get; set; }
        public int StatusId { get; set; }
    }
}
