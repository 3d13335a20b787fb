/*
 * Describes a link from one document type and property to a parent type and property. It gives
 * display names for both ends, along with a relation kind and a nesting level.
 */
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;

namespace Ellano.Platform.Forms.Requests
{
    public class DocTypeRelation : BaseRequest
    {
        #region System

        public long DocTypeRelationId { get; set; }
        public long DocTypeId { get; set; }
        public string DocTypeName { get; set; }
        public long DocPropertyId { get; set; }
        public long IndexNumber { get; set; }
        public string DocPropertyName { get; set; }
        public long ParentDocTypeId { get; set; }
        public string ParentDoctypeName { get; set; }
        public long ParentDocPropertyId { get; set; }
        public string ParentDocPropertyName { get; set; }
        public int RelationTypeId { get; set; }
        /// <summary>
        /// RelationType is the enum form of the kind and sits beside the integer RelationTypeId.
        /// Nothing here keeps the two in step.
        /// </summary>
        public Data.Enums.RelationType RelationType { get; set; }
        public int Level { get; set; }
        public string ParentDocTypeUniqueId { get; set; }
        public string ParentDocPropertyUniqueId { get; set; }
        #endregion
    }
}
