using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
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
        private readonly IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();

        #region Documents
        public async Task<SelectResponse<Document>> GetDocumentByRefIdAsync(SelectRequest request, long RefId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Document.Property.RefId.ToString(), RefId);
            request.Filter(exp);
            var response = await this.GetSingleAsync<Document>(request);
            if (response.Result != null)
                response.Result.DocumentFiles = (await GetDocumentFilesAsync(SelectRequest.FromRequest(request), response.Result.DocumentId)).Result;
            return response;
        }

        public async Task<SelectResponse<List<Document>>> GetDocumentsByRefIdAsync(SelectRequest request, long RefId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Document.Property.RefId.ToString(), RefId);
            request.Filter(exp);
            var response = await this.GetListAsync<Document>(request);
            foreach (var document in response.Result)
                document.DocumentFiles = (await GetDocumentFilesAsync(SelectRequest.FromRequest(request), document.DocumentId)).Result;
            return response;
        }

        /// <summary>
        /// The document with its files.
        /// </summary>
        public async Task<SelectResponse<Document>> GetDocumentAsync(SelectRequest request, long DocumentId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Document.Property.DocumentId.ToString(), DocumentId);
            request.Filter(exp);
            var response = await this.GetSingleAsync<Document>(request);
            if (response.Result != null)
                response.Result.DocumentFiles = (await GetDocumentFilesAsync(SelectRequest.FromRequest(request), DocumentId)).Result;
            return response;
        }

        /// <summary>
        /// An app version's file becomes a document of one file; returns the document id.
        /// </summary>
        public async Task<long> SaveVersionFileControlDataAsync(ActionRequest request, HelperFile fileObj)
        {
            var document = new Requests.Document { DocumentName = fileObj.FileName, DocFiles = new List<Requests.DocumentFile>() };
            var saved = await SaveDocumentAsync(request, document);
            if (saved.Status != ResponseStatus.Success)
                return 0;
            await SaveFileAsync(request, fileObj, saved.Result.DocumentId);
            return saved.Result.DocumentId;
        }

        public async Task<ActionResponse<Document>> SaveDocumentAsync(ActionRequest request, Requests.Document Obj)
        {
            try
            {
                var srequest = SelectRequest.FromRequest(request);
                DocumentEntity entity;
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

                foreach (var file in Obj.DocFiles ?? new List<Requests.DocumentFile>())
                {
                    file.DocumentId = result.Result.__Id;
                    var fileResult = await SaveDocumentFileAsync(request, file);
                    if (fileResult.Status != ResponseStatus.Success)
                        return ActionResponse<Document>.CreateErrorResponse("417", fileResult.Message);
                }
                var info = await GetDocumentAsync(srequest, result.Result.__Id);
                return ActionResponse<Document>.CreateSuccessResponse("Document saved successfully", info.Result);
            }
            catch (Exception ex)
            {
                return ActionResponse<Document>.CreateErrorResponse(GetErrorCodeAsync(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message), ex.Message);
            }
        }

        /// <summary>
        /// Deletes the document's files (and their bytes), then the document.
        /// </summary>
        public async Task<ActionResponse<Document>> DeleteDocumentAsync(ActionRequest request, long DocumentId)
        {
            var files = await GetDocumentFilesAsync(SelectRequest.FromRequest(request), DocumentId);
            foreach (var file in files.Result)
            {
                var deleted = await DeleteDocumentFileAsync(request, file.DocumentFileId);
                if (deleted.Status != ResponseStatus.Success)
                    return ActionResponse<Document>.CreateErrorResponse("417", deleted.Message);
            }
            var result = await _repository.DeleteAsync<DocumentEntity>(request, DocumentId);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<Document>.CreateErrorResponse("417", result.Message);
            return ActionResponse<Document>.CreateSuccessResponse("Document deleted successfully");
        }
        #endregion

        #region Document types
        public async Task<SelectResponse> GetDocumentTypeAsync(SelectRequest request)
        {
            var list = await this.GetListAsync<Docs.DocumentType>(request);
            return new SelectResponse { Status = list.Status, Message = list.Message, Result = JsonSerializer.Serialize(list.Result), TotalRecords = list.TotalRecords };
        }

        public async Task<SelectResponse<Docs.DocumentType>> GetDocumentTypeAsync(SelectRequest request, string documentTypeName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Docs.DocumentType.Property.DocumentTypeName.ToString(), documentTypeName);
            request.Filter(exp);
            return await this.GetSingleAsync<Docs.DocumentType>(request);
        }

        public async Task<SelectResponse<Docs.DocumentType>> GetDocumentTypeAsync(SelectRequest request, long documenttypeid)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Docs.DocumentType.Property.DocumentTypeId.ToString(), documenttypeid);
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

        public async Task<SelectResponse<DocumentFile>> GetDocumentFileByIdOrSourceIdAsync(SelectRequest request, long FileId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(DocumentFile.Property.DocumentFileId.ToString(), FileId) | Exp.Eq(DocumentFile.Property.SourceFileId.ToString(), FileId);
            request.Filter(exp);
            return await this.GetSingleAsync<DocumentFile>(request);
        }

        public async Task<SelectResponse<DocumentFile>> GetDocumentFileBySourceFileIdAsync(SelectRequest request, long SourceFileId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(DocumentFile.Property.SourceFileId.ToString(), SourceFileId);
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

                var fileType = (Obj.FileType ?? string.Empty).TrimStart('.');
                if (Obj.FileData != null && string.IsNullOrEmpty(Obj.DocumentFilePath))
                    Obj.DocumentFilePath = await _fileHelper.SaveFileAsync(new HelperFile(System.Convert.ToBase64String(Obj.FileData), Obj.DocumentFileName + (fileType == string.Empty ? string.Empty : "." + fileType)), request.Identity.TenantId);
                if (Obj.DocumentTypeId == 0)
                {
                    var type = await GetDocumentTypeAsync(SelectRequest.FromRequest(request), fileType.ToLower());
                    Obj.DocumentTypeId = type.Result != null ? type.Result.DocumentTypeId : (int)Enums.DocumentType.unknown;
                }

                entity.DocumentId = Obj.DocumentId;
                entity.DocumentFileName = Obj.DocumentFileName;
                entity.DocumentFilePath = Obj.DocumentFilePath;
                entity.DocumentTypeId = Obj.DocumentTypeId;
                if (Obj.FileData != null)
                    entity.FileData = Obj.FileData;
                entity.FileType = fileType;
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

        public async Task<ActionResponse<DocumentFile>> UpdateDocumentFileNameAsync(ActionRequest request, Requests.DocumentFile Obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            var entity = await _repository.GetAsync<DocumentFileEntity>(srequest, Obj.DocumentFileId);
            if (entity == null)
                return ActionResponse<DocumentFile>.CreateErrorResponse("404", "Document file not found");
            entity.DocumentFileName = Obj.DocumentFileName;
            var result = await _repository.SaveAsync(request, entity);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<DocumentFile>.CreateErrorResponse("417", result.Message);
            return ActionResponse<DocumentFile>.CreateSuccessResponse("Document file renamed successfully", (await GetDocumentFileAsync(srequest, Obj.DocumentFileId)).Result);
        }

        public async Task<ActionResponse<DocumentFile>> DeleteDocumentFileAsync(ActionRequest request, long DocumentFileId)
        {
            var entity = await _repository.GetAsync<DocumentFileEntity>(SelectRequest.FromRequest(request), DocumentFileId);
            if (entity == null)
                return ActionResponse<DocumentFile>.CreateErrorResponse("404", "Document file not found");
            if (!string.IsNullOrEmpty(entity.DocumentFilePath) && await _fileHelper.IsFileExistsAsync(entity.DocumentFilePath))
                await _fileHelper.DeleteFileAsync(entity.DocumentFilePath);
            var result = await _repository.DeleteAsync<DocumentFileEntity>(request, DocumentFileId);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<DocumentFile>.CreateErrorResponse("417", result.Message);
            return ActionResponse<DocumentFile>.CreateSuccessResponse("Document file deleted successfully");
        }

        /// <summary>
        /// Writes the bytes through the file helper and adds them to the document as a file.
        /// </summary>
        public async Task<ActionResponse<DocumentFile>> SaveFileAsync(ActionRequest request, HelperFile fileObj, long documentId)
        {
            var fileType = (fileObj.FileType ?? System.IO.Path.GetExtension(fileObj.FileName ?? string.Empty)).TrimStart('.');
            var fileName = System.IO.Path.GetFileNameWithoutExtension(fileObj.FileName ?? string.Empty);
            if (!string.IsNullOrEmpty(fileObj.FileData) || fileObj.ByteData != null || !string.IsNullOrEmpty(fileObj.Data))
            {
                if (string.IsNullOrEmpty(fileObj.FileData) && fileObj.ByteData != null)
                    fileObj = new HelperFile(System.Convert.ToBase64String(fileObj.ByteData), fileObj.FileName) { FilePath = fileObj.FilePath, FileType = fileObj.FileType };
                if (string.IsNullOrEmpty(System.IO.Path.GetExtension(fileObj.FileName ?? string.Empty)) && fileType != string.Empty)
                    fileObj.FileName = fileName + "." + fileType;
                fileObj.FilePath = await _fileHelper.SaveFileAsync(fileObj, request.Identity.TenantId);
            }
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

        #region Form controls
        /// <summary>
        /// The files of a file control go into one document (named after the control); an entry
        /// with an id and no content names the document to keep. Without isMultiple only the last
        /// file is kept. Returns the document id.
        /// </summary>
        public async Task<long> SaveFileControlDataAsync(ActionRequest actionRequest, List<Requests.File> fileReqObj, bool isMultiple, string documentName, long formPropertyId)
        {
            var document = new Requests.Document { DocumentName = documentName, FormPropertyId = formPropertyId, DocFiles = new List<Requests.DocumentFile>() };
            foreach (var file in fileReqObj)
            {
                if (string.IsNullOrEmpty(file.FileName) && string.IsNullOrEmpty(file.FileData) && string.IsNullOrEmpty(file.FilePath))
                {
                    document.DocumentId = file.FileId;
                    continue;
                }
                document.RefId = file.RefId;
                if (!isMultiple)
                    document.DocFiles.Clear();
                document.DocFiles.Add(new Requests.DocumentFile
                {
                    DocumentFileId = file.FileId,
                    DocumentFileName = System.IO.Path.GetFileNameWithoutExtension(file.FileName ?? string.Empty),
                    DocumentFilePath = string.IsNullOrEmpty(file.FileData) ? file.FilePath : null,
                    FileType = file.FileType ?? System.IO.Path.GetExtension(file.FileName ?? string.Empty),
                    FileTitle = file.FileTitle,
                    FileData = string.IsNullOrEmpty(file.FileData) ? null : System.Convert.FromBase64String(file.FileData)
                });
            }
            var saved = await SaveDocumentAsync(actionRequest, document);
            return saved.Status == ResponseStatus.Success ? saved.Result.DocumentId : 0;
        }

        /// <summary>
        /// A folder control's data is the JSON list of its files; they are kept as one document of
        /// the control's property.
        /// </summary>
        public async Task<long> SaveFolderControlDataAsync(ActionRequest request, object controlProp, string controlData, long installedappid)
        {
            if (string.IsNullOrEmpty(controlData) || controlData == "[{}]" || controlData == "0")
                return 0;
            var files = JsonSerializer.Deserialize<List<Requests.File>>(controlData, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            files.ForEach(x => x.RefInstalledAppId = installedappid);
            using var prop = JsonDocument.Parse(JsonSerializer.Serialize(controlProp));
            var props = prop.RootElement.EnumerateObject().ToDictionary(p => p.Name.ToLower(), p => p.Value.ToString());
            props.TryGetValue("formpropertyid", out var formPropertyId);
            props.TryGetValue("labelname", out var labelName);
            return await SaveFileControlDataAsync(request, files, true, labelName, long.TryParse(formPropertyId, out var id) ? id : 0);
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
                var provider = (IFileProvider)Activator.CreateInstance(type, true);
                var response = await SaveFileProviderAsync(request, new Requests.FileProvider { ProviderName = provider.ProviderName, ControllerClass = provider.AssemblyName, UniqueId = provider.UniqueId.ToString() });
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
            if (current.Result != null)
                return ActionResponse.CreateSuccessResponse("File provider already assigned");
            var exp = Exp.Eq(FileProvider.Property.UniqueId.ToString(), Resources.FilesProviders.Default.ToString());
            var provider = await this.GetSingleAsync<FileProvider>(SelectRequest.FromRequest(request).Filter(exp));
            if (provider.Result == null)
                return ActionResponse.CreateErrorResponse("404", "Default file provider not found");
            var update = new Update("ellano_tenants").Value("fileproviderid", provider.Result.FileProviderId).Where(Exp.Eq("tenantid", request.Identity.TenantId));
            return await _repository.ExecuteAsync(request, update);
        }

        public async Task<ActionResponse> SaveFileProviderAsync(ActionRequest actionRequest, Requests.FileProvider fileProvider)
        {
            var exp = Exp.Eq(FileProvider.Property.UniqueId.ToString(), fileProvider.UniqueId);
            var stored = await this.GetSingleAsync<FileProvider>(SelectRequest.FromRequest(actionRequest).Filter(exp));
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

        public async Task<SelectResponse<FileProvider>> GetFileProviderAsync(SelectRequest selectRequest, long Id)
        {
            var exp = selectRequest.Filter();
            exp &= Exp.Eq(FileProvider.Property.FileProviderId.ToString(), Id);
            selectRequest.Filter(exp);
            return await this.GetSingleAsync<FileProvider>(selectRequest);
        }

        public async Task<SelectResponse<FileProvider>> GetFileProviderByTenantIdAsync(SelectRequest selectRequest, long tenantId)
        {
            var exp = selectRequest.Filter();
            var select = new Select("ellano_tenants").Columns(new string[] { "fileproviderid" }).Where(Exp.Eq("tenantid", tenantId));
            exp &= Exp.InQuery(FileProvider.Property.FileProviderId.ToString(), select);
            selectRequest.Filter(exp);
            return await this.GetSingleAsync<FileProvider>(selectRequest);
        }
        #endregion

        #region Signatures
        /// <summary>
        /// Stores the tenant's signing certificate (galmeliodms_digitalcertificates).
        /// </summary>
        public async Task<ActionResponse> DigitalSignatureAsync(ActionRequest request, Requests.DigitalCertificate fileObj)
        {
            var values = new Dictionary<string, object>
            {
                { "certificatename", fileObj.CertificateName }, { "path", fileObj.Path }, { "password", fileObj.Password },
                { "imgurl", fileObj.ImgUrl }, { "reason", fileObj.Reason }, { "location", fileObj.Location },
                { "pathid", fileObj.PathId }, { "imageurlid", fileObj.ImageUrlId }, { "tenantid", request.Identity.TenantId }
            };
            var options = new EntityOptions { TableName = "galmeliodms_digitalcertificates", PkColumn = "certificateid", Id = fileObj.CertificateId, IsIdentity = true, IsNewEntity = fileObj.CertificateId == 0, IsExcludeFromAudit = true };
            return await _repository.SaveAsync(request, options, values);
        }

        /// <summary>
        /// Renders the html to a pdf at virtualPath, signs it with the tenant's certificate
        /// (SignatureHelper) and gives the signed pdf as base64.
        /// </summary>
        public async Task<SelectResponse<string>> SignDocumentAsync(SelectRequest srequest, string html, string virtualPath, string watermark)
        {
            var certificate = await this.GetSingleAsync<Docs.DigitalCertificate>(SelectRequest.FromRequest(srequest).Filter(Exp.Eq(Docs.DigitalCertificate.Property.TenantId.ToString(), srequest.Identity.TenantId)));
            if (certificate.Result == null)
                return SelectResponse<string>.CreateErrorResponse("404", "Certificate does not exist");
            var pdfPath = _fileHelper.GetFullPath(virtualPath);
            var signature = new Core.Helpers.Requests.Signature
            {
                Html = html,
                PdfFilePath = pdfPath,
                NewPdfFilePath = System.IO.Path.ChangeExtension(pdfPath, null) + "_signed.pdf",
                CertificatePath = certificate.Result.Path,
                Password = certificate.Result.Password,
                Reason = certificate.Result.Reason,
                Loacation = certificate.Result.Location,
                ImageUrl = certificate.Result.ImgUrl,
                SignField = certificate.Result.SignatureField,
                Height = certificate.Result.SignatureHeight,
                Width = certificate.Result.SignatureWidth,
                WaterMark = watermark
            };
            var signed = await SignatureHelper.SignHtmlAsync(srequest, signature);
            if (signed.Status == ResponseStatus.Error)
                return signed;
            return SelectResponse<string>.CreateSuccessResponse("Document signed", System.Convert.ToBase64String(await System.IO.File.ReadAllBytesAsync(signature.NewPdfFilePath)));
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
            foreach (var file in files.Result.Where(x => !string.IsNullOrEmpty(x.FileData) && !string.IsNullOrEmpty(x.DocumentFilePath)))
            {
                if (await _fileHelper.IsFileExistsAsync(file.DocumentFilePath))
                    continue;
                await _fileHelper.SaveFileAsync(new HelperFile(file.FileData, System.IO.Path.GetFileName(file.DocumentFilePath)) { FilePath = file.DocumentFilePath }, arequest.Identity.TenantId);
                recovered++;
            }
            return ActionResponse.CreateSuccessResponse(recovered.ToString());
        }
    }
}
