/*
 * Holds one string key and value pair, with an enum naming each property.
 */
using MongoDB.Bson;

namespace Ellano.Core.Helpers
{
    public class MongoCahceSet
    {
        public string cachekey { get; set; }
        public string cachevalue { get; set; }
        /// <summary>
        /// Enum member names match the property names exactly.
        /// </summary>
        public enum Property
        {
            cachekey,
            cachevalue
        }
    }

}
