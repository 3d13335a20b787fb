/*
 * Plain data holder for a query text, a primary key id and a user id.
 */
using Ellano.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Data
{
    public class Follower
    {
        public string Query { get; set; }
        public long PkId { get; set; }
        public long UserId { get; set; }
    }
}
