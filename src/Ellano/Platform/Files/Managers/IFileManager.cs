namespace Ellano.Platform.Files.Managers
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ellano.Platform.Data;
    using Ellano.Platform.Files.Infos;
    using Docs = Ellano.Platform.Files.Infos;

    /// <summary>
    /// Represents an interface for managing files in an application.
    /// </summary>
    public interface IFileManager : Ellano.Platform.Managers.IManager
    {
        /// <summary>
        /// Retrieves the document with the specified ID.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="DocumentId">The document ID.</param>
        /// <returns>The select response containing the document.</returns>
        Task<SelectResponse<Document>> GetDocumentAsync(SelectRequest request, long DocumentId);

        /// <summary>
        /// Saves the version file control data asynchronously.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="fileObj">The file object.</param>
        /// <returns>The task representing the asynchronous operation. The task result contains the saved file control data.</returns>
        Task<long> SaveVersionFileControlDataAsync(ActionRequest request, Ellano.Core.Helpers.Files.Requests.File fileObj);

        /// <summary>
        /// Retrieves the document type asynchronously based on the specified document type name.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="documentTypeName">The name of the document type.</param>
        /// <returns>The select response containing the document type.</returns>
        Task<SelectResponse<Docs.DocumentType>> GetDocumentTypeAsync(SelectRequest request, string documentTypeName);

        /// <summary>
        /// Retrieves the document file asynchronously.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="FileId">The file ID.</param>
        /// <returns>The select response containing the document file.</returns>
        Task<SelectResponse<DocumentFile>> GetDocumentFileAsync(SelectRequest request, long FileId);

        /// <summary>
        /// Retrieves the document files asynchronously.
        /// </summary>
        /// <param name="request">The select request.</param>
        /// <param name="DocumentId">The document ID.</param>
        /// <returns>The select response containing the document files.</returns>
        Task<SelectResponse<List<DocumentFile>>> GetDocumentFilesAsync(SelectRequest request, long DocumentId);

        /// <summary>
        /// Retrieves the base64 encoded document file and its name asynchronously.
        /// </summary>
        /// <param name="srequest">The select request.</param>
        /// <param name="Id">The ID of the document file.</param>
        /// <returns>A task representing the asynchronous operation. The task result contains the base64 data and name of the document file.</returns>
        Task<SelectResponse<DocumentFileData>> GetBase64DocumentFileAsync(SelectRequest srequest, long Id);

        /// <summary>
        /// Saves the document asynchronously.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="Obj">The document object.</param>
        /// <returns>The action response containing the saved document.</returns>
        Task<ActionResponse<Document>> SaveDocumentAsync(ActionRequest request, Requests.Document Obj);

        /// <summary>
        /// Saves the specified document file asynchronously.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="Obj">The document file to be saved.</param>
        /// <returns>The action response containing the saved document file.</returns>
        Task<ActionResponse<DocumentFile>> SaveDocumentFileAsync(ActionRequest request, Requests.DocumentFile Obj);

        /// <summary>
        /// Refreshes the file providers asynchronously.
        /// </summary>
        /// <param name="request">The action request containing the necessary parameters for refreshing the file providers.</param>
        /// <returns>An <see cref="ActionResponse{T}"/> containing the refreshed file providers.</returns>
        Task<ActionResponse<FileProvider>> RefreshFileProvidersAsync(ActionRequest request);

        /// <summary>
        /// Assigns the default file provider to the current instance.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <returns>The action response.</returns>
        Task<ActionResponse> AssignDefaultFileProviderAsync(ActionRequest request);

        /// <summary>
        /// Saves the file provider asynchronously.
        /// </summary>
        /// <param name="actionRequest">The action request.</param>
        /// <param name="fileProvider">The file provider to be saved.</param>
        /// <returns>An <see cref="ActionResponse"/> representing the result of the operation.</returns>
        Task<ActionResponse> SaveFileProviderAsync(ActionRequest actionRequest, Requests.FileProvider fileProvider);

        /// <summary>
        /// Retrieves the file provider associated with the specified tenant ID.
        /// </summary>
        /// <param name="selectRequest">The select request.</param>
        /// <param name="tenantId">The ID of the tenant.</param>
        /// <returns>The select response containing the file provider.</returns>
        Task<SelectResponse<FileProvider>> GetFileProviderByTenantIdAsync(SelectRequest selectRequest, long tenantId);

        /// <summary>
        /// Saves the file asynchronously.
        /// </summary>
        /// <param name="request">The action request.</param>
        /// <param name="fileObj">The file object to be saved.</param>
        /// <param name="documentId">The ID of the document.</param>
        /// <returns>The action response containing the saved file.</returns>
        Task<ActionResponse<DocumentFile>> SaveFileAsync(ActionRequest request, Ellano.Core.Helpers.Files.Requests.File fileObj, long documentId);

        /// <summary>
        /// Recovers the files asynchronously.
        /// </summary>
        /// <param name="arequest">The action request containing the necessary parameters for file recovery.</param>
        /// <returns>The response containing the result of the file recovery operation.</returns>
        Task<ActionResponse> RecoverFilesAsync(ActionRequest arequest);
    }
}
