namespace Ellano.Platform.DataSources.Providers
{
    using Ellano.Data;
    using Ellano.Platform.Data;
    using Ellano.Platform.DataSources.Managers;
    using Ellano.Platform.DataSources.Requests;
    using Ellano.Platform.Forms.Managers;
    using Ellano.Platform.Keys;
    using Ellano.Platform.Managers;

    /// <summary>
    /// Represents an interface for data API providers.
    /// </summary>
    internal interface IDataApiProvider
    {
        /// <summary>
        /// Gets the unique identifier key of the data.
        /// </summary>
        UniqueKey UniqueId { get; }

        /// <summary>
        /// Gets the name of the API.
        /// </summary>
        string ApiName { get; }

        /// <summary>
        /// Gets the name of the package.
        /// </summary>
        string PackageName { get; }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        string AppName { get; }

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        string ModuleName { get; }

        /// <summary>
        /// Gets the name of the method.
        /// </summary>
        string MethodName { get; }

        /// <summary>
        /// Gets the ID value.
        /// </summary>
        string IdValue { get; }

        /// <summary>
        /// Gets the request type.
        /// </summary>
        global::Ellano.Platform.Data.Enums.RequestType RequestType { get; }

        /// <summary>
        /// Gets the unique key of the action provider.
        /// </summary>
        UniqueKey ActionProviderKey { get; }
    }
}
