namespace Ellano.Platform.DataSources.Providers
{
    using System.Collections.Generic;
    using Ellano.Platform.Data;
    using Ellano.Platform.Keys;
    using Ellano.Platform.DataSources.Infos;

    /// <summary>
    /// Represents a data source provider.
    /// </summary>
    public interface IDataSourceProvider
    {
        /// <summary>
        /// Gets the class package.
        /// </summary>
        Package ClassPackage { get; }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        UniqueKey UniqueId { get; }

        /// <summary>
        /// Gets the name of the data source provider.
        /// </summary>
        string DataSourceProviderName { get; }

        /// <summary>
        /// Gets the provider type.
        /// </summary>
        UniqueKey ProviderType { get; }

        /// <summary>
        /// Gets the available options for the data source.
        /// </summary>
        List<SettingOption> Options { get; }

        /// <summary>
        /// Retrieves a list of document types based on the specified request and settings.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="settings">The list of settings.</param>
        /// <returns>The select response containing a list of document types.</returns>
        SelectResponse<List<Forms.Infos.DocType>> GetDocTypes(SelectRequest request, List<Setting> settings);

        /// <summary>
        /// Gets the data based on the specified select request and settings.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>The select response containing the retrieved data.</returns>
        SelectResponse GetData(SelectRequest request, List<Setting> settings);
    }
}
