/*
 * Data access contract resolved through the dependency container. Every operation comes in both a
 * synchronous form and a Task-returning form. Reads take a SelectRequest, which carries the
 * filter, sort, paging and the caller's transaction. Writes and deletes take an ActionRequest.
 * Typed reads and deletes require T to derive from Entity, and typed saves require IEntity. The
 * untyped forms work from EntityOptions or from string-keyed value dictionaries.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Ellano.Platform.Entities;
using System.Threading.Tasks;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Data
{
    public interface IRepository : IResolvable
    {
        #region GET

        /// <summary>
        /// Id is typed as object, so any key type can be passed; T has to derive from Entity.
        /// </summary>
        T Get<T>(SelectRequest request, object Id) where T : Entity;

        Task<T> GetAsync<T>(SelectRequest request, object Id) where T : Entity;

        List<T> GetList<T>(SelectRequest request) where T : Entity;

        Task<List<T>> GetListAsync<T>(SelectRequest request) where T : Entity;

        /// <summary>
        /// Untyped read whose rows come back as Json shaped by GetOptions rather than as typed
        /// entities.
        /// </summary>
        Json GetList(SelectRequest request, GetOptions options);

        Task<Json> GetListAsync(SelectRequest request, GetOptions options);




        #endregion GET


        #region SAVE

        ActionResponse<T> Save<T>(ActionRequest request, T entity) where T : IEntity;

        Task<ActionResponse<T>> SaveAsync<T>(ActionRequest request, T entity) where T : IEntity;

        /// <summary>
        /// Saves string-keyed values and uses EntityOptions in place of a compile-time entity type.
        /// </summary>
        ActionResponse Save(ActionRequest request, EntityOptions options, IDictionary<string, object> dict);

        Task<ActionResponse> SaveAsync(ActionRequest request, EntityOptions options, IDictionary<string, object> dict);

        ActionResponse Execute(ActionRequest request, IDmlQuery query);

        Task<ActionResponse> ExecuteAsync(ActionRequest request, IDmlQuery query);

        ActionResponse Execute(ActionRequest request, IDdlQuery query);

        Task<ActionResponse> ExecuteAsync(ActionRequest request, IDdlQuery query);

        /// <summary>
        /// Only the async form defaults parameters to null, so synchronous callers must pass the
        /// list explicitly.
        /// </summary>
        ActionResponse ExecuteProcedure(ActionRequest request, string ProcedureName, List<Parameter> parameters);

        Task<ActionResponse> ExecuteProcedureAsync(ActionRequest request, string ProcedureName, List<Parameter> parameters = null);

        #endregion SAVE

        #region DELETE

        ActionResponse Delete<T>(ActionRequest request, object Id) where T : Entity;

        Task<ActionResponse> DeleteAsync<T>(ActionRequest request, object Id) where T : Entity;

        ActionResponse Delete(ActionRequest request, EntityOptions Options);

        Task<ActionResponse> DeleteAsync(ActionRequest request, EntityOptions Options);

        #endregion DELETE
        ActionResponse ExecuteScalar(ActionRequest request, IDmlQuery dmlQuery);

        Task<ActionResponse> ExecuteScalarAsync(ActionRequest request, IDmlQuery dmlQuery);
        /// <summary>
        /// Takes a table name, an expression and a dictionary of values rather than an entity, so
        /// no entity type is involved.
        /// </summary>
        ActionResponse UpdateMany(ActionRequest request, string tablename, Exp expression, IDictionary<string, dynamic> dict);
        Task<ActionResponse> UpdateManyAsync(ActionRequest request, string tablename, Exp expression, IDictionary<string, dynamic> dict);
    }
}
