/*
 * Describes how a doc property on one doc type points at a parent doc type. It gives the name and
 * unique id of the child type, the property, the parent type, and the parent properties that
 * supply the id value and the display text, plus an index number.
 */
using Ellano.Platform.Data;


namespace Ellano.Platform.Forms.Providers
{
    public class  DocPropertyRelation:BaseProvider
    {
        public string DocTypeName { get; set; }

        public string DocTypeUniqueId { get; set; }

        public string DocPropertyName { get; set; }

        public string DocPropertyUniqueId { get; set; }

        public string ParentDoctypeName { get; set; }

        public string ParentDocTypeUniqueId { get; set; }

        public string ParentDocTypeIdValueName { get; set; }

        public string ParentDocTypeIdValueUniqueId { get; set; }

        public string ParentDocTypeTextValueName { get; set; }

        public string ParentDocTypeTextValueUniqueId { get; set; }
        public long IndexNumber { get; set; }
    }
}
