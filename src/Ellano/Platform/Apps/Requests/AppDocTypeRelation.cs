/*
 * Request model that ties a child doc type and property to a parent doc type and property, with an
 * index number and a primary key column; unlike its sibling requests, it does not implement
 * IRequest.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public class AppDocTypeRelation: BaseRequest
    {
        public long AppDocTypeRelationId { get; set; }
        public long AppDocTypeId { get; set; }
        public long DocTypeId { get; set; }
        public long DocPropertyId { get; set; }
        public long ParentDocTypeId { get; set; }
        public long ParentDocPropertyId { get; set; }
        public long ParentRelationDoctTypeId { get; set; }
        public long IndexNumber { get; set; }
        public string PrimaryKeyColumn { get; set; }
    }
}
