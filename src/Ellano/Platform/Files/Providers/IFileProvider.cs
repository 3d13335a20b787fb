namespace Ellano.Platform.Files.Providers
{
    using System.IO;
    using System.Threading.Tasks;
    using Ellano.Dependency;
    using Ellano.Platform.Data;
    using Ellano.Platform.Files.Enums;
    using Ellano.Platform.Managers;

    /// <summary>
    /// Represents a file provider that handles file operations.
    /// </summary>
    public interface IFileProvider : global::Ellano.Platform.Managers.IManager, IResolvable
    {
        /// <summary>
        /// Gets the file as a string based on the specified stream, file type, and file path.
        /// </summary>
        /// <param name="stream">The stream containing the file data.</param>
        /// <param name="filetype">The type of the file.</param>
        /// <param name="filepath">The path of the file.</param>
        /// <returns>The file as a string.</returns>
        string GetFile(Stream stream, FileType filetype, string filepath);

        /// <summary>
        /// Gets the stream for the specified data.
        /// </summary>
        /// <param name="data">The data to get the stream for.</param>
        /// <returns>The stream for the specified data.</returns>
        Stream GetStream(string data);

        /// <summary>
        /// Downloads a file from the specified data.
        /// </summary>
        /// <param name="data">The data of the file to be downloaded.</param>
        /// <returns>A stream containing the downloaded file.</returns>
        Stream DownloadFile(string data);

        /// <summary>
        /// Gets the assembly name.
        /// </summary>
        string AssemblyName { get; }

        /// <summary>
        /// Saves the file based on the specified request and object.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="obj">The file request object.</param>
        /// <returns>The action response.</returns>
        ActionResponse<Infos.File> SaveFile(ActionRequest request, Requests.File obj);

        /// <summary>
        /// Saves the file asynchronously.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="obj">The file request object.</param>
        /// <returns>A task representing the asynchronous operation, with the action response as the result.</returns>
        Task<ActionResponse<Infos.File>> SaveFileAsync(ActionRequest request, Requests.File obj);

        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        string ProviderName { get; }

        /// <summary>
        /// Gets the description of the file provider.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the unique identifier key.
        /// </summary>
        Keys.UniqueKey UniqueId { get; }
    }
}
