using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    /// <summary>
    /// VersionProvider Object - This object provides functionality to create new versions, update and view file references, queries, tables, etc…
    ///</summary>
    public interface IVersionProvider
    {
        /// <summary>
        /// Unique identifier for the version provider object.
        /// </summary>
        UniqueKey UniqueId { get; }
        /// <summary>
        /// Version number of the present version, example "1.0.30329.508".
        /// </summary>
        string VersionNumber { get; }
        /// <summary>
        /// Version number of the present version as an integer, example "20181001".
        /// </summary>
        int VersionIndex  { get; }
        /// <summary>
        /// List of File Objects related to a version.
        /// </summary>
        List<File> Files { get; }
        /// <summary>
        /// List of Query Objects related to a version.
        /// </summary>
        List<Query> Queries { get; }
        /// <summary>
        /// List of Table Objects related to a version.
        /// </summary>
        List<Table> Tables { get; }
        /// <summary>
        /// App Object containing all the app details.
        /// </summary>
        App App { get; }

    }
}
