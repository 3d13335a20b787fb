/*
 * Contract for a document store addressed by collection name, where filters are Exp trees rather
 * than SQL text. Reads return one item, a page of items optionally ordered by a SortList, JSON
 * text with a count, or a count; writes insert a dictionary under a named key column, update or
 * delete the matches of an expression, and batch members save or remove lists of objects. Most
 * members come as a sync and async pair.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;

namespace Ellano.Data
{
    /// <summary>
    /// Document data context: reads and writes collections by table name with Exp filters.
    /// </summary>
    public interface INsDbContext : IDisposable
    {

        T Get<T>(ConnectionInfo connection, string tablename, Exp expression, List<Parameter> parameters);
        Task<T> GetAsync<T>(ConnectionInfo connection, string tablename, Exp expression, List<Parameter> parameters);

        /// <summary>
        /// pageindex and pagesize select the page, and the overloads differ only in taking a
        /// SortList.
        /// </summary>
        List<T> GetList<T>(ConnectionInfo connection, string tablename, Exp expression, List<Parameter> parameters, int pageindex, int pagesize);
        List<T> GetList<T>(ConnectionInfo connection, string tablename, Exp expression, List<Parameter> parameters, int pageindex, int pagesize, SortList sortlist);
        Task<List<T>> GetListAsync<T>(ConnectionInfo connection, string tablename, Exp expression, List<Parameter> parameters, int pageindex, int pagesize);
        Task<List<T>> GetListAsync<T>(ConnectionInfo connection, string tablename, Exp expression, List<Parameter> parameters, int pageindex, int pagesize, SortList sortlist);


        /// <summary>
        /// Takes a string filter alongside the Exp, plus a Columns list.
        /// </summary>
        Json GetJson(ConnectionInfo connection, string tablename, string filter, Exp expression, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist);
        Task<Json> GetJsonAsync(ConnectionInfo connection, string tablename, string filter, Exp expression, List<Parameter> parameters, int pageindex, int pagesize, List<string> Columns, SortList sortlist);

        Task<long> CountAsync(ConnectionInfo connection, string tablename, Exp expression);

        object Insert(ConnectionInfo connection, string tablename, string pkcolumn, IDictionary<string, object> dict);
        Task<object> InsertAsync(ConnectionInfo connection, string tablename, string pkcolumn, IDictionary<string, object> dict);
        object Update(ConnectionInfo connection, string tablename, Exp expression, IDictionary<string, object> dict);
        Task<object> UpdateAsync(ConnectionInfo connection, string tablename, Exp expression, IDictionary<string, object> dict);
        /// <summary>
        /// Same signature as Update.
        /// </summary>
        object UpdateMany(ConnectionInfo connection, string tablename, Exp expression, IDictionary<string, object> dict);
        Task<object> UpdateManyAsync(ConnectionInfo connection, string tablename, Exp expression, IDictionary<string, object> dict);
        void Delete(ConnectionInfo connection, string tablename, Exp expression);
        Task DeleteAsync(ConnectionInfo connection, string tablename, Exp expression);

        /// <summary>
        /// These two put tablename last, unlike the members above, and
        /// DeleteObjectsFromCollectionAsync takes its Exp as filter.
        /// </summary>
        Task SaveObjectsToCollectionAsync<T>(ConnectionInfo connection, List<T> obj, string tablename);
        Task DeleteObjectsFromCollectionAsync(ConnectionInfo connection, Exp filter, string tablename);
    }
}
