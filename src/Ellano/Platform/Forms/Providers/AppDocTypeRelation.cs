/*
 * Relation record that links a doc type and property to a parent doc type and property by unique
 * ids. It also holds a primary key, a parent relation doc type id and a long index number.
 */
using Ellano.Platform.Data;
namespace Ellano.Platform.Forms.Providers
{
    public class AppDocTypeRelation : BaseProvider
    {
        public string DocTypeUniqueId { get; set; }
        public string DocPropertyUniqueId { get; set; }
        public string ParentDocTypeUniqueId { get; set; }
        public string ParentDocPropertyUniqueId { get; set; }
        public string PrimaryKey { get; set; }
        public string ParentRelationDocTypeUniqueId { get; set; }
        public long IndexNumber { get; set; }
    }
}
