/*
 * Stores documents and their files and keeps the file bytes and the file rows in step. Saving a
 * document writes its row, then each of its files through SaveDocumentFileAsync, and then reloads
 * it through GetDocumentAsync, which attaches the files found by GetDocumentFilesAsync.
 * SaveFileAsync and SaveVersionFileControlDataAsync end in that same file save. Each Get method
 * ANDs its condition onto the filter already in the SelectRequest it is given and writes it back
 * there. File providers found by reflection are stored by UniqueId, a tenant without one is
 * pointed at the default provider, and RecoverFilesAsync rewrites missing files from their stored
 * copies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Files.Entities;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Files.Providers;
using Ellano.Platform.Managers;
using Docs = Ellano.Platform.Files.Infos;
using HelperFile = Ellano.Core.Helpers.Files.Requests.File;

namespace Ellano.Platform.Files.Managers
{
    /// <summary>
    /// Documents (ellanoforms_documents) hold the files of a record or form property
    /// (ellanoforms_documentfiles); the bytes go through the IFileHelper the program registers,
    /// and a base64 copy stays in the file row.
    /// </summary>
    internal class FileManager : BaseManager, IFileManager
    {
        /// <summary>
        /// Resolved once when the manager is built; every read and write of file bytes in this
        /// class goes through it, and saves pass the tenant id.
        /// </summary>
        private readonly IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();

        #region Documents
        /// <summary>
        /// The document with its files.
        /// </summary>
        public async Task<SelectResponse<Document>> GetDocumentAsync(SelectRequest request, long DocumentId)
        {
            // The DocumentId condition is added to the caller's filter and written back into it,
            // so the caller's request still holds that condition after the call.
            var exp = request.Filter();
            exp &= Exp.Eq(Document.Property.DocumentId.ToString(), DocumentId);
            request.Filter(exp);
            var response = await this.GetSingleAsync<Document>(request);
            // Files are attached only when the document row was found, so a missing document comes
            // back with a null Result and no second query is made.
            if (response.Result != null)
                response.Result.DocumentFiles = (await GetDocumentFilesAsync(SelectRequest.FromRequest(request), DocumentId)).Result;
            return response;
        }

        /// <summary>
        /// An app version's file becomes a document of one file; returns the document id.
        /// </summary>
        public async Task<long> SaveVersionFileControlDataAsync(ActionRequest request, HelperFile fileObj)
        {
            // The document starts with an empty file list, so SaveDocumentAsync saves only its
            // row; the single file is added afterwards through SaveFileAsync, which writes the
            // bytes first.
            var document = new Requests.Document { DocumentName = fileObj.FileName, DocFiles = new List<Requests.DocumentFile>() };
            var saved = await SaveDocumentAsync(request, document);
            // A failed document save returns 0 instead of an id, and no file is written.
            if (saved.Status != ResponseStatus.Success)
                return 0;
            await SaveFileAsync(request, fileObj, saved.Result.DocumentId);
            return saved.Result.DocumentId;
        }

        public async Task<ActionResponse<Document>> SaveDocumentAsync(ActionRequest request, Requests.Document Obj)
        {
            try
            {
                // One select request serves both the load below and the reload at the end, so the
                // reload adds its DocumentId condition onto it.
                var srequest = SelectRequest.FromRequest(request);
                DocumentEntity entity;
                // An id of 0 means a new document; any other id loads the stored row, whose fields
                // are then overwritten from the request.
                if (Obj.DocumentId == 0)
                    entity = new DocumentEntity { __IsNewEntity = true };
                else
                    entity = await _repository.GetAsync<DocumentEntity>(srequest, Obj.DocumentId);

                entity.DocumentName = Obj.DocumentName;
                entity.RefId = Obj.RefId;
                entity.FormPropertyId = Obj.FormPropertyId;
                entity.FileProviderId = Obj.FileProviderId;
                var result = await _repository.SaveAsync(request, entity);
                if (result.Status != ResponseStatus.Success)
                    return ActionResponse<Document>.CreateErrorResponse("417", result.Message);

                // A null DocFiles counts as no files. Each file gets the saved document's id
                // before it is saved. The first failing file returns at once with its message, and
                // rows saved before it are not undone here.
                foreach (var file in Obj.DocFiles ?? new List<Requests.DocumentFile>())
                {
                    file.DocumentId = result.Result.__Id;
                    var fileResult = await SaveDocumentFileAsync(request, file);
                    if (fileResult.Status != ResponseStatus.Success)
                        return ActionResponse<Document>.CreateErrorResponse("417", fileResult.Message);
                }
                // The document is read back with its files so the response carries the stored
                // values.
                var info = await GetDocumentAsync(srequest, result.Result.__Id);
                return ActionResponse<Document>.CreateSuccessResponse("Document saved successfully", info.Result);
            }
            catch (Exception ex)
            {
                return ActionResponse<Document>.CreateErrorResponse(GetErrorCodeAsync(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message), ex.Message);
            }
        }
        #endregion

        #region Document types
        public async Task<SelectResponse<Docs.DocumentType>> GetDocumentTypeAsync(SelectRequest request, string documentTypeName)
        {
            var exp = request.Filter();
            // Types are looked up by name; SaveDocumentFileAsync passes a lower-cased extension
            // such as pdf.
            exp &= Exp.Eq(Docs.DocumentType.Property.DocumentTypeName.ToString(), documentTypeName);
            request.Filter(exp);
            return await this.GetSingleAsync<Docs.DocumentType>(request);
        }
        #endregion

        #region Document files
        public async Task<SelectResponse<DocumentFile>> GetDocumentFileAsync(SelectRequest request, long FileId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(DocumentFile.Property.DocumentFileId.ToString(), FileId);
            request.Filter(exp);
            return await this.GetSingleAsync<DocumentFile>(request);
        }

        public async Task<SelectResponse<List<DocumentFile>>> GetDocumentFilesAsync(SelectRequest request, long DocumentId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(DocumentFile.Property.DocumentId.ToString(), DocumentId);
            request.Filter(exp);
            return await this.GetListAsync<DocumentFile>(request);
        }

        /// <summary>
        /// The file with its content as base64: the copy kept in the row, else the bytes at its
        /// path.
        /// </summary>
        public async Task<SelectResponse<DocumentFileData>> GetBase64DocumentFileAsync(SelectRequest srequest, long Id)
        {
            var exp = srequest.Filter();
            exp &= Exp.Eq(DocumentFileData.Property.DocumentFileId.ToString(), Id);
            srequest.Filter(exp);
            var response = await this.GetSingleAsync<DocumentFileData>(srequest);
            // The path is read only when the row has no base64 copy but does have a path;
            // otherwise the stored copy, or nothing, is returned as found.
            if (response.Result != null && string.IsNullOrEmpty(response.Result.FileData) && !string.IsNullOrEmpty(response.Result.DocumentFilePath))
                response.Result.FileData = (await _fileHelper.GetBase64Async(response.Result.DocumentFilePath))?.FileData;
            return response;
        }

        /// <summary>
        /// Saves a file row; bytes given without a path are written through the file helper first.
        /// A file with no type id takes the id of the type named by its extension (unknown = 1).
        /// </summary>
        public async Task<ActionResponse<DocumentFile>> SaveDocumentFileAsync(ActionRequest request, Requests.DocumentFile Obj)
        {
            try
            {
                var srequest = SelectRequest.FromRequest(request);
                DocumentFileEntity entity;
                if (Obj.DocumentFileId == 0)
                    entity = new DocumentFileEntity { __IsNewEntity = true };
                else
                    entity = await _repository.GetAsync<DocumentFileEntity>(srequest, Obj.DocumentFileId);

                // The type is kept without leading dots: .PDF becomes PDF, and null becomes an
                // empty string.
                var fileType = (Obj.FileType ?? string.Empty).TrimStart('.');
                // Bytes are written only when no path was given. The saved name is the file name
                // plus the extension, so report and pdf give report.pdf, and the path the helper
                // returns is stored in the row.
                if (Obj.FileData != null && string.IsNullOrEmpty(Obj.DocumentFilePath))
                    Obj.DocumentFilePath = await _fileHelper.SaveFileAsync(new HelperFile(System.Convert.ToBase64String(Obj.FileData), Obj.DocumentFileName + (fileType == string.Empty ? string.Empty : "." + fileType)), request.Identity.TenantId);
                // With no type id, the type is looked up by the lower-cased extension, so PDF
                // looks up pdf; when no type matches, the unknown type is used.
                if (Obj.DocumentTypeId == 0)
                {
                    var type = await GetDocumentTypeAsync(SelectRequest.FromRequest(request), fileType.ToLower());
                    Obj.DocumentTypeId = type.Result != null ? type.Result.DocumentTypeId : (int)Enums.DocumentType.unknown;
                }

                entity.DocumentId = Obj.DocumentId;
                entity.DocumentFileName = Obj.DocumentFileName;
                entity.DocumentFilePath = Obj.DocumentFilePath;
                entity.DocumentTypeId = Obj.DocumentTypeId;
                // FileData is set only when bytes are given, so an update without bytes keeps the
                // stored copy.
                if (Obj.FileData != null)
                    entity.FileData = Obj.FileData;
                entity.FileType = fileType;
                // The title falls back to the file name when none is given.
                entity.FileTitle = Obj.FileTitle ?? Obj.DocumentFileName;
                entity.TxtFilePath = Obj.TxtFilePath;
                entity.FileProviderId = Obj.FileProviderId;
                entity.SourceFileId = Obj.SourceFileId;
                var result = await _repository.SaveAsync(request, entity);
                if (result.Status != ResponseStatus.Success)
                    return ActionResponse<DocumentFile>.CreateErrorResponse("417", result.Message);
                var info = await GetDocumentFileAsync(srequest, result.Result.__Id);
                return ActionResponse<DocumentFile>.CreateSuccessResponse("Document file saved successfully", info.Result);
            }
            catch (Exception ex)
            {
                return ActionResponse<DocumentFile>.CreateErrorResponse(GetErrorCodeAsync(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message), ex.Message);
            }
        }

        /// <summary>
        /// Writes the bytes through the file helper and adds them to the document as a file.
        /// </summary>
        public async Task<ActionResponse<DocumentFile>> SaveFileAsync(ActionRequest request, HelperFile fileObj, long documentId)
        {
            // The type comes from FileType when it is set, else from the extension of FileName, in
            // both cases without the dot; FileName a.pdf with no FileType gives type pdf and name
            // a.
            var fileType = (fileObj.FileType ?? System.IO.Path.GetExtension(fileObj.FileName ?? string.Empty)).TrimStart('.');
            var fileName = System.IO.Path.GetFileNameWithoutExtension(fileObj.FileName ?? string.Empty);
            // Bytes are written only when some content is present, as base64 text, raw bytes or
            // Data; with none, only the row is saved, with whatever FilePath the caller gave.
            if (!string.IsNullOrEmpty(fileObj.FileData) || fileObj.ByteData != null || !string.IsNullOrEmpty(fileObj.Data))
            {
                // Raw bytes are turned into base64 so the helper receives FileData; the path and
                // type are carried over to the new object.
                if (string.IsNullOrEmpty(fileObj.FileData) && fileObj.ByteData != null)
                    fileObj = new HelperFile(System.Convert.ToBase64String(fileObj.ByteData), fileObj.FileName) { FilePath = fileObj.FilePath, FileType = fileObj.FileType };
                // A name without an extension gets the type appended, so report with type pdf is
                // saved as report.pdf.
                if (string.IsNullOrEmpty(System.IO.Path.GetExtension(fileObj.FileName ?? string.Empty)) && fileType != string.Empty)
                    fileObj.FileName = fileName + "." + fileType;
                fileObj.FilePath = await _fileHelper.SaveFileAsync(fileObj, request.Identity.TenantId);
            }
            // The row gets the path the helper returned, and while that path is non-empty
            // SaveDocumentFileAsync does not write the bytes a second time; the base64 content is
            // decoded back to bytes for the row's copy.
            return await SaveDocumentFileAsync(request, new Requests.DocumentFile
            {
                DocumentId = documentId,
                DocumentFileName = fileName,
                DocumentFilePath = fileObj.FilePath,
                FileType = fileType,
                FileTitle = fileName,
                FileData = string.IsNullOrEmpty(fileObj.FileData) ? null : System.Convert.FromBase64String(fileObj.FileData)
            });
        }
        #endregion

        #region File providers
        /// <summary>
        /// Stores every IFileProvider found by reflection in ellanofiles_fileproviders: the row
        /// with its unique id is updated, else one is added.
        /// </summary>
        public async Task<ActionResponse<FileProvider>> RefreshFileProvidersAsync(ActionRequest request)
        {
            var reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
            foreach (var type in reflectionHelper.FindClassesOfType<IFileProvider>())
            {
                // Activator.CreateInstance with nonPublic true also accepts a non-public
                // parameterless constructor; each instance is used only to read its name, assembly
                // name and unique id.
                var provider = (IFileProvider)Activator.CreateInstance(type, true);
                var response = await SaveFileProviderAsync(request, new Requests.FileProvider { ProviderName = provider.ProviderName, ControllerClass = provider.AssemblyName, UniqueId = provider.UniqueId.ToString() });
                // The first failing provider stops the loop, and providers saved before it stay
                // saved.
                if (response.Status != ResponseStatus.Success)
                    return ActionResponse<FileProvider>.CreateErrorResponse("417", provider.ProviderName + " : " + response.Message);
            }
            return ActionResponse<FileProvider>.CreateSuccessResponse("File providers configured");
        }

        /// <summary>
        /// A tenant with no file provider gets the default one.
        /// </summary>
        public async Task<ActionResponse> AssignDefaultFileProviderAsync(ActionRequest request)
        {
            var srequest = SelectRequest.FromRequest(request);
            var current = await GetFileProviderByTenantIdAsync(srequest, request.Identity.TenantId);
            // A tenant that already has a provider is left as it is and reported as success.
            if (current.Result != null)
                return ActionResponse.CreateSuccessResponse("File provider already assigned");
            // The default provider is found by its unique id, so its row must already exist, for
            // example from RefreshFileProvidersAsync; otherwise a 404 error is returned.
            var exp = Exp.Eq(FileProvider.Property.UniqueId.ToString(), Resources.FilesProviders.Default.ToString());
            var provider = await this.GetSingleAsync<FileProvider>(SelectRequest.FromRequest(request).Filter(exp));
            if (provider.Result == null)
                return ActionResponse.CreateErrorResponse("404", "Default file provider not found");
            // The tenant row is updated directly in ellano_tenants rather than through an entity,
            // and the repository's response is returned as it is.
            var update = new Update("ellano_tenants").Value("fileproviderid", provider.Result.FileProviderId).Where(Exp.Eq("tenantid", request.Identity.TenantId));
            return await _repository.ExecuteAsync(request, update);
        }

        public async Task<ActionResponse> SaveFileProviderAsync(ActionRequest actionRequest, Requests.FileProvider fileProvider)
        {
            // Rows are matched on UniqueId, so a repeated refresh updates the same row instead of
            // adding another.
            var exp = Exp.Eq(FileProvider.Property.UniqueId.ToString(), fileProvider.UniqueId);
            var stored = await this.GetSingleAsync<FileProvider>(SelectRequest.FromRequest(actionRequest).Filter(exp));
            // Description is taken from the stored row, not from the request, so updates keep it
            // and new rows start with null.
            var entity = new FileProviderEntity
            {
                __IsNewEntity = stored.Result == null,
                __Id = stored.Result == null ? 0 : stored.Result.FileProviderId,
                ProviderName = fileProvider.ProviderName,
                ControllerClass = fileProvider.ControllerClass,
                UniqueId = fileProvider.UniqueId,
                Description = stored.Result?.Description
            };
            var result = await _repository.SaveAsync(actionRequest, entity);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse.CreateErrorResponse("417", result.Message);
            return ActionResponse.CreateSuccessResponse("File provider saved", result.Result.__Id);
        }

        public async Task<SelectResponse<FileProvider>> GetFileProviderByTenantIdAsync(SelectRequest selectRequest, long tenantId)
        {
            var exp = selectRequest.Filter();
            // The tenant's fileproviderid is read by a subquery, so a tenant with no provider, or
            // no tenant row, gives a null Result.
            var select = new Select("ellano_tenants").Columns(new string[] { "fileproviderid" }).Where(Exp.Eq("tenantid", tenantId));
            exp &= Exp.InQuery(FileProvider.Property.FileProviderId.ToString(), select);
            selectRequest.Filter(exp);
            return await this.GetSingleAsync<FileProvider>(selectRequest);
        }
        #endregion

        /// <summary>
        /// Writes back, from the copy kept in its row, every file whose bytes are missing at its
        /// path; the message gives the count.
        /// </summary>
        public async Task<ActionResponse> RecoverFilesAsync(ActionRequest arequest)
        {
            var srequest = SelectRequest.FromRequest(arequest);
            srequest.SetPaging(0, 0);
            var files = await this.GetListAsync<DocumentFileData>(srequest);
            int recovered = 0;
            // Only rows with both a stored copy and a path can be restored; the others are skipped
            // and not counted.
            foreach (var file in files.Result.Where(x => !string.IsNullOrEmpty(x.FileData) && !string.IsNullOrEmpty(x.DocumentFilePath)))
            {
                // Files still present at their path are left untouched.
                if (await _fileHelper.IsFileExistsAsync(file.DocumentFilePath))
                    continue;
                // The copy is written back to its old path, under the last segment of that path as
                // its name.
                await _fileHelper.SaveFileAsync(new HelperFile(file.FileData, System.IO.Path.GetFileName(file.DocumentFilePath)) { FilePath = file.DocumentFilePath }, arequest.Identity.TenantId);
                recovered++;
            }
            // The message is only the number of files restored, for example 3.
            return ActionResponse.CreateSuccessResponse(recovered.ToString());
        }
    }
}
