/*
 * Holds one relation from a document property to a parent document type. Each side is named both
 * by a numeric id and by a unique id string.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Requests
{
    public class DocPropertyRelation : BaseRequest
    {
        #region System
        public long DocPropertyRelationId { get; set; }
        public long DocTypeId { get; set; }
        public long DocPropertyId { get; set; }
        public long IndexNumber { get; set; }
        public long ParentDocTypeId { get; set; }
        /// <summary>
        /// The parent's id and text value columns are held as long values here. Matching unique-id
        /// strings below let the same columns be referred to by key instead of by number.
        /// </summary>
        public long ParentDocTypeIdValue { get; set; }
        public long ParentDocTypeTextValue { get; set; }
        public string ParentDocPropertyUniqueId { get; set; }
        public long AppDocTypeId { get; set; }
        public string DocTypeUniqueId { get; set; }
        public string DocPropertyUniqueId { get; set; }
        public string ParentDocTypeUniqueId { get; set; }
        public string ParentDocTypeTextValueUniqueId { get; set; }
        public string ParentDocTypeIdValueUniqueId { get; set; }
        #endregion
    }
}
