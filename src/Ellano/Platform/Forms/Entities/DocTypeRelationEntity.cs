/*
 * Records a relation from one doc type and doc property to a parent doc type and parent doc
 * property, stored in EllanoForms_DocTypeRelations under DocTypeRelationId. RelationTypeId is an
 * integer code, Level is an integer, and IndexNumber is an ordering number; none of them is range
 * checked here.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class DocTypeRelationEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public long DocTypeId { get; set; }

        public long DocPropertyId { get; set; }

        public long ParentDocTypeId { get; set; }

        public long ParentDocPropertyId { get; set; }

        public int RelationTypeId { get; set; }

        public int Level { get; set; }

        public long IndexNumber { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoForms_DocTypeRelations";
            }
        }

        public string __PkColumn
        {
            get { return "DocTypeRelationId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
