/*
 * This options object is passed along with CacheManager updates; it has no members, so it carries
 * no values.
 */
namespace Ellano.Core.Helpers
{
    public class CacheOptions
    {
    }
}
