/*
 * Pairs a hub type with the path pattern it is mapped to.
 */
namespace Ellano.Dependency
{
    public class HubPattern
    {
        public string Pattern { get; set; }

        public Type Hub { get; set; }
    }
}
