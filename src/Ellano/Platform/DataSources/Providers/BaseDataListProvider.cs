/*
 * Provides the default behaviour that data list providers override. The data source is SQL, both
 * data methods return null, the column list has no value, and IsCommon is false. A subclass
 * overrides only the members it needs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Requests;
using static Ellano.Dependency.DependencyConfig;
namespace Ellano.Platform.DataSources.Providers
{
    public abstract class BaseDataListProvider
    {
        /// <summary>
        /// Gets the DataSource
        /// </summary>
        public virtual DataProvider DataSource
        {
            get { return DataProvider.Sql; }
        }
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="selectRequest">The select request.</param>
        /// <returns></returns>
        public virtual dynamic GetData(SelectRequest selectRequest, IDictionary<string, object> parameters)
        {
            // Returns null unless a subclass overrides it, so callers must handle a null result.
            return null;
        }

        /// <summary>
        /// A getter-only auto property with no initializer, so it stays null unless a subclass
        /// overrides it.
        /// </summary>
        public virtual List<DataListColumn> DataListColumns { get; }

        /// <summary>
        /// Gets the data asynchronously
        /// </summary>
        /// <param name="selectRequest"></param>
        /// <returns></returns>
        public virtual Task<dynamic> GetDataAsync(SelectRequest selectRequest, IDictionary<string, object> parameters)
        {
            // Returns a null reference, not a completed task. A caller must check for null before
            // awaiting when a subclass has not overridden this method.
            return null;
        }
        public virtual bool IsCommon
        {
            get
            {
                return false;
            }
        }
    }
}
