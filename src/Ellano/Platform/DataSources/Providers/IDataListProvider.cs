namespace Ellano.Platform.DataSources.Providers
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ellano.Platform.Data;
    using Ellano.Platform.DataSources.Enums;
    using Ellano.Platform.DataSources.Requests;
    using Ellano.Platform.Keys;

    /// <summary>
    /// Represents a data list provider.
    /// </summary>
    public interface IDataListProvider
    {
        /// <summary>
        /// Gets the unique key of the object.
        /// </summary>
        UniqueKey UniqueKey { get; }

        /// <summary>
        /// Gets the name of the data list.
        /// </summary>
        string DataListName { get; }

        /// <summary>
        /// Gets the query string for the DataSource Map to identify the parameters.
        /// </summary>
        string QueryString { get; }

        /// <summary>
        /// Gets the type of data list.
        /// </summary>
        DataListType DataListType { get; }

        /// <summary>
        /// Gets the search columns.
        /// </summary>
        string SearchColumns { get; }

        /// <summary>
        /// Gets the contact columns.
        /// </summary>
        string ContactColumns { get; }

        /// <summary>
        /// Gets the sort by criteria.
        /// </summary>
        string SortBy { get; }

        /// <summary>
        /// Gets a value indicating whether the data list is a stored procedure.
        /// </summary>
        bool IsStoredProcedure { get; }

        /// <summary>
        /// Gets the class package true name. Ex: Ellano.Platform.HRM.
        /// </summary>
        Package ClassPackage { get; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <remarks>
        /// If it's String.Empty algorithm discovers the parameters from the DB Provider. If it's id, will use only those values from form to retrieve data. If it's null, no action or parameter will be used.
        /// </remarks>
        string Parameters { get; }

        /// <summary>
        /// Gets the type of the query.
        /// </summary>
        QueryType QueryType { get; }

        /// <summary>
        /// Gets the DataProvider to use.
        /// </summary>
        DataProvider DataSource { get; }

        /// <summary>
        /// Retrieves data based on the specified parameters.
        /// </summary>
        /// <param name="selectRequest">The select request containing the query and connection information.</param>
        /// <param name="parameters">The dictionary of parameters to be used in the query.</param>
        /// <returns>The retrieved data.</returns>
        object GetData(SelectRequest selectRequest, IDictionary<string, object> parameters);

        /// <summary>
        /// Gets the data list columns.
        /// </summary>
        /// <value>
        /// The data list columns.
        /// </value>
        List<DataListColumn> DataListColumns { get; }

        /// <summary>
        /// Retrieves data asynchronously based on the specified parameters.
        /// </summary>
        /// <param name="selectRequest">The select request containing the query and connection information.</param>
        /// <param name="parameters">The optional parameters for the query.</param>
        /// <returns>An asynchronous operation that returns the retrieved data as an object.</returns>
        Task<object> GetDataAsync(SelectRequest selectRequest, IDictionary<string, object> parameters);

        /// <summary>
        /// Gets a value indicating whether this instance is common.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is common; otherwise, <c>false</c>.
        /// </value>
        bool IsCommon { get; }
    }
}
