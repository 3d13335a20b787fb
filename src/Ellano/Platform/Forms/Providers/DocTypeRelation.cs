/*
 * Links a doc type's property to a parent doc type and a parent property, with a numeric relation
 * type, a level and an index number.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{
    public class DocTypeRelation : BaseProvider
    {       
        public string DocTypeName { get; set; }
        public long IndexNumber { get; set; }
        public string DocPropertyName { get; set; }
        public string ParentDocTypeUniqueId { get; set; }    
        public string ParentDoctypeName { get; set; }    
        public string ParentDocPropertyUniqueId { get; set; }
        public string ParentDocPropertyName { get; set; }
        public int RelationTypeId { get; set; }
        public int Level { get; set; }
    }
}
