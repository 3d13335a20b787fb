/*
 * Contract for persisted entities. It gives the table, key column and identity flag, a new-entity
 * flag, and lists of relations, contact columns and branch columns. The generic form adds a typed
 * key read through __Id.
 */
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using System.Collections.Generic;
using Ellano.Data.Sql;

namespace Ellano.Platform.Data
{
    public interface IEntity
    {
        bool __IsNewEntity { get; set; }       
        string __PkColumn { get; }
        string __TableName { get; }
        bool __IsIdentity { get; }
        List<Relation> GetRelations();
        List<string> GetContactColumns();
        List<string> GetBranchColumns();
    }

    public interface IEntity<TPrimaryKey> : IEntity
    {
        TPrimaryKey __Id { get; }
    }
}
