/*
 * Forwards file-system work (copying, creating and deleting directories and files, existence
 * checks, reads, writes and uploads) to a remote FileUpload HTTP service whose base address comes
 * from configuration, and offers most operations in both an async and a blocking form. Before a
 * path is sent, most methods pass it through SanitizeFilePath, which drops "wwwroot", cuts
 * everything before the first "_files" and rejects ".." segments, and then prefix the result with
 * GetRootPath's "wwwroot/". Small requests go through GetRequest plus ExecuteAsync or Execute,
 * which turn a thrown client exception into a failed response instead of letting it escape. Binary
 * saves use a multipart POST, large local files go through GetWebClient, and reads come back as
 * base64 text that GetBase64 decodes and the stream methods wrap in a MemoryStream. GetFullPath
 * and CreateTempPath build paths locally, and IsSafeFile combines local name checks with a
 * file-info lookup on the service.
 */
using Microsoft.AspNetCore.Http;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Core.Helpers.API;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Core.Helpers.Http;
using Ellano.Core.Helpers.Web;
using File = Ellano.Core.Helpers.Files.Infos.File;

namespace Ellano.Core.Helpers
{
    /// <summary>
    /// The class declares only static fields, so every instance shares the same service address and
    /// restricted-name list.
    /// </summary>
    public class SharedFileHelper : BaseSharedFileHelper, IFileHelper
    {              
        /// <summary>
        /// Read once, when the type is first used, so ConfigurationRegistry.Configuration must
        /// already be populated by then, and later changes to this key are not seen. Endpoint URLs
        /// are formed by plain concatenation, so the value needs a trailing slash. When it is
        /// empty, every method that would call the service returns false, null or an empty string
        /// without sending anything.
        /// </summary>
        private static string _url = ConfigurationRegistry.Configuration["FileProviderConfiguration:FTPServer"];

        /// <summary>
        /// Both paths are normalized in the same way, so wwwroot\_files\a.txt and _files/a.txt both
        /// reach the service as "wwwroot/_files/a.txt". Returns the service's boolean, or false
        /// when the address or either path is empty, or when the call throws, because the error
        /// response built by ExecuteAsync carries the default Data.
        /// </summary>
        public async Task<bool> CopyFileAsync(string sourcePath, string destPath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(sourcePath) && !string.IsNullOrEmpty(destPath))
            {
                string Url = $"{_url}FileUpload/CopyFile";
                sourcePath = SanitizeFilePath(sourcePath);
                // Running GetSubPath again leaves the value unchanged: after SanitizeFilePath it
                // has no backslashes and either starts at "_files" or contains no "_files" at all.
                sourcePath = GetSubPath(sourcePath);
                destPath = SanitizeFilePath(destPath);
                destPath = GetSubPath(destPath);
                // Combining comes last, so the "wwwroot" removed during sanitizing is added back
                // exactly once, as a prefix.
                sourcePath = Path.Combine(GetRootPath(), sourcePath);
                destPath = Path.Combine(GetRootPath(), destPath);
                APIRequest request = GetRequest(Url);
                request.RestRequest.AddParameter("sourcePath", sourcePath);
                request.RestRequest.AddParameter("destPath", destPath);
                RestResponse<bool> responce = await ExecuteAsync<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Same normalization and return rules as CopyFileAsync, applied to a single directory path
        /// sent as "directoryPath".
        /// </summary>
        public async Task<bool> CreateDirectoryAsync(string directoryPath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(directoryPath))
            {
                string Url = $"{_url}FileUpload/CreateDirectory";
                directoryPath = SanitizeFilePath(directoryPath);
                directoryPath = GetSubPath(directoryPath);                
                directoryPath = Path.Combine(GetRootPath(), directoryPath);
                APIRequest request = GetRequest(Url);
                request.RestRequest.AddParameter("directoryPath", directoryPath);
                RestResponse<bool> responce = await ExecuteAsync<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Asks the service to delete the normalized directory and returns its boolean, or false
        /// when nothing is sent or the call fails.
        /// </summary>
        public async Task<bool> DeleteDirectoryAsync(string directoryPath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(directoryPath))
            {
                string Url = $"{_url}FileUpload/DeleteDirectory";
                directoryPath = SanitizeFilePath(directoryPath);
                directoryPath = GetSubPath(directoryPath);             
                directoryPath = Path.Combine(GetRootPath(), directoryPath);
                APIRequest request = GetRequest(Url);
                request.RestRequest.AddParameter("directoryPath", directoryPath);
                RestResponse<bool> responce = await ExecuteAsync<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as the directory methods, with the normalized path sent as "filePath".
        /// </summary>
        public async Task<bool> DeleteFileAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                string Url = $"{_url}FileUpload/DeleteFile";
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);            
                filePath = Path.Combine(GetRootPath(), filePath);
                APIRequest request = GetRequest(Url);
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<bool> responce = await ExecuteAsync<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Normalization is left to GetBase64Async, which does it itself. Returns null when the
        /// address or path is empty, when the service returns nothing, or when the call fails; the
        /// caller owns the returned stream and must dispose it.
        /// </summary>
        public async Task<Stream> GetStreamAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                var result = await GetBase64Async(filePath);
                if (result != null && !string.IsNullOrEmpty(result.FileData))
                {
                    // ByteData is decoded in GetBase64Async, so no second base64 conversion
                    // happens here.
                    byte[] bytes = result.ByteData;
                    return new MemoryStream(bytes);
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetStreamAsync, with the bytes wrapped in a StreamReader that uses the
        /// default UTF-8 encoding and detects a byte-order mark. Disposing the reader also disposes
        /// the underlying MemoryStream.
        /// </summary>
        public async Task<StreamReader> GetStreamReaderAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                var result = await GetBase64Async(filePath);
                if (result != null && !string.IsNullOrEmpty(result.FileData))
                {
                    byte[] bytes = result.ByteData;
                    var stream = new MemoryStream(bytes);
                    return new StreamReader(stream);
                }
            }
            return null;
        }

        /// <summary>
        /// The directory path goes out under the parameter name "filePath", which is the name the
        /// IsDirectoryExist endpoint receives in both the async and the blocking version.
        /// </summary>
        public async Task<bool> IsDirectoryExistAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                string Url = $"{_url}FileUpload/IsDirectoryExist";
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);         
                filePath = Path.Combine(GetRootPath(), filePath);
                APIRequest request = GetRequest(Url);
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<bool> responce = await ExecuteAsync<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// The endpoint is IsFileExist (no trailing "s"); the result is false both when the file is
        /// absent and when the call fails.
        /// </summary>
        public async Task<bool> IsFileExistsAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                string Url = $"{_url}FileUpload/IsFileExist";
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);
                filePath = Path.Combine(GetRootPath(), filePath);
                APIRequest request = GetRequest(Url);
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<bool> responce = await ExecuteAsync<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Writes a file from one of three sources, chosen in this order: text in Data, base64 in
        /// FileData, then raw ByteData. The caller's File object is changed: its FilePath ends up
        /// as the rooted path, for example "wwwroot/_files/documents/7/&lt;guid&gt;/a.pdf". Returns
        /// the path the service reports for the stored file, the WriteAllText response for text, or
        /// an empty string on any failure.
        /// </summary>
        public async Task<string> SaveFileAsync(Core.Helpers.Files.Requests.File file, long TenantId)
        {
            if (!string.IsNullOrEmpty(_url))
            {
                string Url = $"{_url}FileUpload/FileCreate";
                // When no path is given, a new GUID folder under the tenant's documents folder
                // keeps uploads with the same FileName from overwriting each other.
                if (string.IsNullOrEmpty(file.FilePath))
                {
                    file.FilePath = $"_files/documents/{TenantId}/{Guid.NewGuid()}/{file.FileName}";
                }
                file.FilePath = SanitizeFilePath(file.FilePath);
                file.FilePath = GetSubPath(file.FilePath);                
                file.FilePath = Path.Combine(GetRootPath(), file.FilePath);
                byte[] bytes = null;
                // A text payload takes a separate WriteAllText endpoint and returns its response
                // string directly, skipping the multipart upload and the follow-up info check
                // below.
                if (!string.IsNullOrEmpty(file.Data))
                {
                    string _Url = $"{_url}FileUpload/WriteAllText";
                    APIRequest _request = GetRequest(_Url);
                    _request.RestRequest.AddParameter("filePath",file.FilePath);
                    _request.RestRequest.AddParameter("fileData", file.Data);
                    // This branch uses the blocking Execute, so the calling thread waits for the
                    // response even inside this async method.
                    RestResponse<string> responce =  Execute<string>(_request);
                    return responce.Data;
                }
                else if (!string.IsNullOrEmpty(file.FileData))
                {
                    bytes = System.Convert.FromBase64String(file.FileData);
                }
                else if (file.ByteData.Length > 0)
                {
                    bytes = file.ByteData;
                }

                // The bytes are sent as a multipart part named "file", and the rooted path is
                // passed as the part's file name so the service knows where to store it.
                var request = PostHttpRequest();
                // The stream is disposed only after PostAsync has finished reading it, because the
                // await happens inside the using block.
                using (var fileStream = new MemoryStream(bytes))
                {
                    request.Requestcontent.Add(new StreamContent(fileStream), "file", file.FilePath);
                    var result = await request.HttpClient.PostAsync(Url, request.Requestcontent);
                    if (result.IsSuccessStatusCode)
                    {
                        // A successful POST is confirmed by a second call. GetFileInfoAsync
                        // normalizes the path again, and that is harmless: "wwwroot/_files/x"
                        // becomes "/_files/x", then "_files/x", then "wwwroot/_files/x" once more.
                        File fileInfo = await GetFileInfoAsync(file.FilePath);
                        if (fileInfo.Exists)                        
                            return fileInfo.FilePath;                        
                        return string.Empty;
                    }
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// FormCollection is dynamic, so FileName and CopyTo are resolved at run time and any
        /// object with those members is accepted; an uploaded form file fits. The destination is
        /// always a fresh GUID folder under the tenant's documents folder. A FileName containing a
        /// ".." segment makes SanitizeFilePath throw ArgumentException.
        /// </summary>
        public async Task<string> SaveFileFromFormAsync(dynamic FormCollection, long tenantId)
        {
            if (!string.IsNullOrEmpty(_url))
            {
                string Url = $"{_url}FileUpload/FileCreate";
                var destFilePath = $"_files/documents/{tenantId}/{Guid.NewGuid()}/" + FormCollection.FileName;
                destFilePath = SanitizeFilePath(destFilePath);
                destFilePath = GetSubPath(destFilePath);
                destFilePath = Path.Combine(GetRootPath(), destFilePath);
                var request =  PostHttpRequest();                
                using (var ms = new MemoryStream())
                {                    
                    // The second reset matters: CopyTo leaves the position at the end, and
                    // StreamContent reads from the current position, so without the rewind the
                    // part would go out empty.
                    ms.Position = 0;
                    FormCollection.CopyTo(ms);
                    ms.Position = 0;
                    request.Requestcontent.Add(new StreamContent(ms), "file", destFilePath);
                    var result = await request.HttpClient.PostAsync(Url, request.Requestcontent);
                    if (result.IsSuccessStatusCode)
                        return GetSubPath(destFilePath);
                    return string.Empty;
                }
            }
            return string.Empty;
        }

       

        /// <summary>
        /// Fetches a file's content as base64 text. It returns null when the address or path is
        /// empty, when the response fails, or when the body is empty. Otherwise it returns an
        /// object holding both the text and its decoded bytes, the rooted path, and the bare file
        /// name. Convert.FromBase64String throws FormatException if the service sends text that is
        /// not valid base64.
        /// </summary>
        public async Task<Core.Helpers.Files.Requests.File> GetBase64Async(string filePath)
        {
            Core.Helpers.Files.Requests.File result  = null;
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                string Url = $"{_url}FileUpload/GetFileByFilePath";
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);             
                filePath = Path.Combine(GetRootPath(), filePath);
                APIRequest request = GetRequest(Url);
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<string> response = await ExecuteAsync<string>(request);
                if (response.IsSuccessful)
                {
                    string base64String = response.Data;
                    if (!string.IsNullOrEmpty(base64String))
                        result = new Core.Helpers.Files.Requests.File() { FileData = base64String, ByteData = Convert.FromBase64String(base64String), FilePath = filePath, FileName =  Path.GetFileName(filePath)};                      
                }
            }
            return result;
        }
        /// <summary>
        /// Unlike GetBase64Async, this never returns null. When nothing is sent or the response is
        /// empty, it returns a freshly constructed File, and callers such as SaveFileAsync read its
        /// Exists and FilePath directly. A successful body is treated as JSON and deserialized into
        /// File.
        /// </summary>
        public async Task<File> GetFileInfoAsync(string filePath)
        {
            File result = new File();
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);                
                filePath = Path.Combine(GetRootPath(), filePath);
                string Url = $"{_url}FileUpload/FileInfo";               
                APIRequest request = GetRequest(Url);
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<string> responce = await ExecuteAsync<string>(request);
                if (responce.IsSuccessful && !string.IsNullOrEmpty(responce.Data))
                {
                    result = JsonHelper.DeserializeJson<File>(responce.Data);
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// A client exception comes back as a failed response (ResponseStatus.Error, with the
        /// exception in ErrorException), as a transport failure does, so callers get no exception
        /// from the transport.
        /// </summary>
        protected internal async Task<RestResponse<T>> ExecuteAsync<T>(APIRequest request) 
        {
            RestResponse<T> response = null;
            try
            {
                response = await request.RestClient.ExecuteAsync<T>(request.RestRequest);
                return response;
            }
            catch (Exception ex)
            {                
                return new RestResponse<T>(request.RestRequest) { ResponseStatus = ResponseStatus.Error, ErrorException = ex, ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Uploads a file from the local disk at FilePath. The remote location is derived from that
        /// same path: for D:\tmp\_files\temp\7\x.zip, the part from "_files" on becomes
        /// "wwwroot/_files/temp/7/x.zip" and is sent as the "filePath" query value. The service's
        /// reply is returned as UTF-8 text, or an empty string when the reply is empty or nothing
        /// is sent.
        /// </summary>
        public async Task<string> SaveLargFileAsync(string FilePath)
        {
            if (!string.IsNullOrEmpty(FilePath) && !string.IsNullOrEmpty(_url))
            {
                string Url = $"{_url}FileUpload/UploadLargeFile";
                var client = GetWebClient();
                // Only GetSubPath and the ".." check are applied here, not SanitizeFilePath, so a
                // "wwwroot" inside the path is kept rather than removed.
                string _path = GetSubPath(FilePath);               
                _path = Path.Combine(GetRootPath(), EnsureNoParentSegments(_path));
                client.ClientRequest.QueryString.Add("filePath", _path);
                Uri uri = new Uri(Url);
                // FilePath, not _path, is given to the upload, because the client reads the local
                // file while the service receives _path only as the query value.
                var responseBinary = await client.ClientRequest.UploadFileTaskAsync(uri, FilePath);
                if (responseBinary.Length > 0)                
                    return System.Text.Encoding.UTF8.GetString(responseBinary);
            }
            return string.Empty;

        }

        /// <summary>
        /// Applies three steps in order: every "wwwroot" is removed (case-sensitive, anywhere in
        /// the string), separators are unified and the text before "_files" is cut, and any ".."
        /// segment raises ArgumentException. Example: "wwwroot/_files/a.txt" becomes
        /// "/_files/a.txt" and then "_files/a.txt".
        /// </summary>
        public string SanitizeFilePath(string filePath)
        {                                            
            filePath = filePath.Replace("wwwroot", "");            
            filePath = GetSubPath(filePath);
            return EnsureNoParentSegments(filePath);
        }

        /// <summary>
        /// Null passes through unchanged. A segment counts only if, once trimmed, it is exactly
        /// "..", so "a/../b" and "a/ .. /b" throw while "a..b/c" is accepted.
        /// </summary>
        private static string EnsureNoParentSegments(string filePath)
        {
            if (filePath != null && filePath.Replace("\\", "/").Split('/').Any(segment => segment.Trim() == ".."))
                throw new ArgumentException("File path must not contain parent directory segments.", nameof(filePath));
            return filePath;
        }
    
        /// <summary>
        /// The service-side root is a fixed relative prefix that every request path is combined
        /// with; it is not read from configuration.
        /// </summary>
        protected internal string GetRootPath()
        {
            string rootPath = string.Empty;                      
            rootPath = "wwwroot/";                          
            return rootPath;
        }

        /// <summary>
        /// Turns a path into the relative part starting at the first "_files", with forward
        /// slashes. A path without "_files" keeps its full text, only with its separators
        /// converted.
        /// </summary>
        protected internal string GetSubPath(string filePath)
        {
            // Doubled backslashes are replaced first so they collapse into a single slash: a\\b
            // becomes "a/b", whereas converting single backslashes alone would give "a//b".
            filePath = filePath.Replace("\\\\", "/").Replace("\\", "/");
            // The first match wins, even inside a longer name: "x/my_files/_files/a" becomes
            // "_files/_files/a".
            int index = filePath.IndexOf("_files");
            if (index != -1)
            {
                filePath = filePath.Substring(index);
            }
            return filePath;
        }

        /// <summary>
        /// Builds a path on this machine's disk without calling the service and without the ".."
        /// check. With FileDirectory set to "/data", "_files/a.txt" becomes
        /// "/data/wwwroot/_files/a.txt"; when the key is empty, the current working directory takes
        /// its place.
        /// </summary>
        public string GetFullPath(string filePath)
        {           
            string rootPath = GetRootPath();
            filePath = GetSubPath(filePath);
            string physicalRootPath = ConfigurationRegistry.Configuration["FileDirectory"];
            string fullPath = "";
            if (!string.IsNullOrEmpty(physicalRootPath))
            {
                fullPath = Path.Combine(physicalRootPath, Path.Combine(rootPath, filePath));
            }
            else
            {
                fullPath = Path.Combine(Directory.GetCurrentDirectory(), Path.Combine(rootPath, filePath));
            }
            return fullPath;
        }

        /// <summary>
        /// Blocking twin of CopyFileAsync, with the same normalization and return values, running
        /// through Execute.
        /// </summary>
        public bool CopyFile(string sourcePath, string destPath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(sourcePath) && !string.IsNullOrEmpty(destPath))
            {
                string Url = $"{_url}FileUpload/CopyFile";
                sourcePath = SanitizeFilePath(sourcePath);
                sourcePath = GetSubPath(sourcePath);
                destPath = SanitizeFilePath(destPath);
                destPath = GetSubPath(destPath);
                sourcePath = Path.Combine(GetRootPath(), sourcePath);
                destPath = Path.Combine(GetRootPath(), destPath);
                APIRequest request =  GetRequest(Url);
                request.RestRequest.AddParameter("sourcePath", sourcePath);
                request.RestRequest.AddParameter("destPath", destPath);
                RestResponse<bool> responce = Execute<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Blocking twin of CreateDirectoryAsync; false when nothing is sent or the call fails.
        /// </summary>
        public bool CreateDirectory(string directoryPath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(directoryPath))
            {
                directoryPath = SanitizeFilePath(directoryPath);
                directoryPath = GetSubPath(directoryPath);         
                directoryPath = Path.Combine(GetRootPath(), directoryPath);
                string Url = $"{_url}FileUpload/CreateDirectory";
                APIRequest request =  GetRequest(Url);
                request.RestRequest.AddParameter("directoryPath", directoryPath);
                RestResponse<bool> responce = Execute<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Blocking twin of DeleteDirectoryAsync.
        /// </summary>
        public bool DeleteDirectory(string directoryPath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(directoryPath))
            {
                directoryPath = SanitizeFilePath(directoryPath);
                directoryPath = GetSubPath(directoryPath);         
                directoryPath = Path.Combine(GetRootPath(), directoryPath);
                string Url = $"{_url}FileUpload/DeleteDirectory";
                APIRequest request =  GetRequest(Url);
                request.RestRequest.AddParameter("directoryPath", directoryPath);
                RestResponse<bool> responce = Execute<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Blocking twin of DeleteFileAsync.
        /// </summary>
        public bool DeleteFile(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);              
                filePath = Path.Combine(GetRootPath(), filePath);
                string Url = $"{_url}FileUpload/DeleteFile";
                APIRequest request =  GetRequest(Url);
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<bool> responce = Execute<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Blocking twin of GetStreamAsync, built on GetBase64; null on any miss, and the caller
        /// disposes the stream.
        /// </summary>
        public Stream GetStream(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                Core.Helpers.Files.Requests.File result = GetBase64(filePath);
                if (result != null && !string.IsNullOrEmpty(result.FileData))
                {
                    byte[] bytes = result.ByteData;
                    return new MemoryStream(bytes);
                }
            }
            return null;
        }

        /// <summary>
        /// Blocking twin of GetStreamReaderAsync.
        /// </summary>
        public StreamReader GetStreamReader(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                Core.Helpers.Files.Requests.File result = GetBase64(filePath);
                if (result != null && !string.IsNullOrEmpty(result.FileData))
                {
                    byte[] bytes = result.ByteData;
                    var stream = new MemoryStream(bytes);
                    return new StreamReader(stream);
                }
            }
            return null;
        }

        /// <summary>
        /// As in the async version, the directory is sent under the parameter name "filePath".
        /// </summary>
        public bool IsDirectoryExist(string directoryPath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(directoryPath))
            {
                directoryPath = SanitizeFilePath(directoryPath);
                directoryPath = GetSubPath(directoryPath);                
                directoryPath = Path.Combine(GetRootPath(), directoryPath);
                string Url = $"{_url}FileUpload/IsDirectoryExist";
                APIRequest request =  GetRequest(Url);
                request.RestRequest.AddParameter("filePath", directoryPath);
                RestResponse<bool> responce = Execute<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Blocking twin of IsFileExistsAsync.
        /// </summary>
        public bool IsFileExists(string filePath)
        {
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);
                filePath = Path.Combine(GetRootPath(), filePath);
                string Url = $"{_url}FileUpload/IsFileExist";
                APIRequest request =  GetRequest(Url);
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<bool> responce = Execute<bool>(request);
                return responce.Data;
            }
            return false;
        }

        /// <summary>
        /// Blocking twin of SaveFileAsync, with the same source order, the same change to
        /// file.FilePath and the same return values.
        /// </summary>
        public string SaveFile(Core.Helpers.Files.Requests.File file, long tenantId)
        {
            if (!string.IsNullOrEmpty(_url))
            {
                string Url = $"{_url}FileUpload/FileCreate";
                if (string.IsNullOrEmpty(file.FilePath))
                {
                    file.FilePath = $"_files/documents/{tenantId}/{Guid.NewGuid()}/{file.FileName}";
                }
                file.FilePath = SanitizeFilePath(file.FilePath);
                file.FilePath = GetSubPath(file.FilePath);                
                file.FilePath = Path.Combine(GetRootPath(), file.FilePath);
                byte[] bytes = null;
                if (!string.IsNullOrEmpty(file.Data))
                {
                    string _Url = $"{_url}FileUpload/WriteAllText";
                    APIRequest _request =  GetRequest(_Url);
                    _request.RestRequest.AddParameter("filePath", file.FilePath);
                    _request.RestRequest.AddParameter("fileData", file.Data);
                    RestResponse<string> responce =  Execute<string>(_request);
                    return responce.Data;
                }
                else if (!string.IsNullOrEmpty(file.FileData))
                {
                    bytes = System.Convert.FromBase64String(file.FileData);
                }
                else if (file.ByteData.Length > 0)
                {
                    bytes = file.ByteData;
                }

                var request = PostHttpRequest();
                using (var fileStream = new MemoryStream(bytes))
                {
                    request.Requestcontent.Add(new StreamContent(fileStream), "file", file.FilePath);
                    // GetAwaiter().GetResult() blocks the calling thread until the POST completes
                    // and rethrows a failure as its original exception rather than an
                    // AggregateException.
                    var result = request.HttpClient.PostAsync(Url, request.Requestcontent).GetAwaiter().GetResult();
                    if (result.IsSuccessStatusCode)
                    {
                        File fileInfo = GetFileInfo(file.FilePath);
                        if (fileInfo.Exists)
                        {                            
                            return fileInfo.FilePath;
                        }
                        return string.Empty;
                    }
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Blocking counterpart of SaveFileFromFormAsync with the parameters in the opposite order.
        /// On success it returns the rooted "wwwroot/_files/..." path, not the stripped form that
        /// the async version returns.
        /// </summary>
        public string SaveFile(long tenantId, dynamic FormCollection)
        {
            if (!string.IsNullOrEmpty(_url))
            {
                string Url = $"{_url}FileUpload/FileCreate";
                var destFilePath = $"_files/documents/{tenantId}/{ Guid.NewGuid()}/" + FormCollection.FileName;
                destFilePath = SanitizeFilePath(destFilePath);
                destFilePath = GetSubPath(destFilePath);
                destFilePath = Path.Combine(GetRootPath(), destFilePath);
                var request = PostHttpRequest();
                using (var ms = new MemoryStream())
                {
                    ms.Position = 0;
                    FormCollection.CopyTo(ms);
                    ms.Position = 0;
                    request.Requestcontent.Add(new StreamContent(ms), "file", destFilePath);
                    var result = request.HttpClient.PostAsync(Url, request.Requestcontent).GetAwaiter().GetResult();
                    if (result.IsSuccessStatusCode)
                        return (destFilePath);
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Blocking twin of GetBase64Async, with the same null cases.
        /// </summary>
        public Core.Helpers.Files.Requests.File GetBase64(string filePath)
        {
            Core.Helpers.Files.Requests.File result  = null;
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {                
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);
                filePath = Path.Combine(GetRootPath(), filePath);
                string Url = $"{_url}FileUpload/GetFileByFilePath";
                APIRequest request =  GetRequest(Url);
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<string> response = Execute<string>(request);
                if (response.IsSuccessful)
                {
                    string base64String = response.Data;
                    if (!string.IsNullOrEmpty(base64String))
                    {
                        result =  new Core.Helpers.Files.Requests.File(base64String, string.Empty);
                        result.FileData = base64String;
                        result.ByteData = System.Convert.FromBase64String(base64String);
                        result.FilePath = filePath;
                        result.FileName = Path.GetFileName(filePath);
                        // On success the caller receives the object built here from the
                        // two-argument constructor and the initializer, carrying the base64 text,
                        // its decoded bytes and the rooted path; GetStream and GetStreamReader
                        // read only FileData and ByteData from it.
                        return new Core.Helpers.Files.Requests.File(base64String, filePath)
                        {
                            FileData = base64String,
                            ByteData = System.Convert.FromBase64String(base64String),
                            FilePath = filePath,
                        };
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only builds a relative folder name and creates nothing on the service. Because it starts
        /// with "_files", GetSubPath keeps it whole when it is later passed to the other methods.
        /// </summary>
        public string CreateTempPath(long tenantid)
        {
            return $"_files/temp/{tenantid}/{Guid.NewGuid()}";
        }
        /// <summary>
        /// Blocking twin of GetFileInfoAsync; it likewise returns a new File rather than null when
        /// nothing is found.
        /// </summary>
        public File GetFileInfo(string filePath)
        {
            File result = new File();
            if (!string.IsNullOrEmpty(_url) && !string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);
                filePath = GetSubPath(filePath);                
                filePath = Path.Combine(GetRootPath(), filePath);                
                string Url = $"{_url}FileUpload/FileInfo";                
                APIRequest request =  GetRequest(Url);                
                request.RestRequest.AddParameter("filePath", filePath);
                RestResponse<string> responce = Execute<string>(request);
                if (responce.IsSuccessful && !string.IsNullOrEmpty(responce.Data))
                {
                    result = JsonHelper.DeserializeJson<File>(responce.Data);
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Blocking counterpart of ExecuteAsync with the same exception-to-error-response
        /// behaviour, used by every synchronous method and by SaveFileAsync's text branch.
        /// </summary>
        protected internal RestResponse<T> Execute<T>(APIRequest request)
        {
            RestResponse<T> response = null;
            try
            {
                response = request.RestClient.Execute<T>(request.RestRequest);
                return response;
            }
            catch (Exception ex)
            {
                return new RestResponse<T>(request.RestRequest) { ResponseStatus = ResponseStatus.Error, ErrorException = ex, ErrorMessage = ex.Message };
            }
        }
        /// <summary>
        /// Blocking twin of SaveLargFileAsync. The local file at FilePath is read and uploaded.
        /// </summary>
        public string SaveLargFile(string FilePath)
        {
            if (!string.IsNullOrEmpty(FilePath) && !string.IsNullOrEmpty(_url))
            {
                string Url = $"{_url}FileUpload/UploadLargeFile";
                var client = GetWebClient();
                // The same path derivation as in SaveLargFileAsync: the remote path comes from the
                // part of the local path starting at "_files", and the full local path is what
                // gets read.
                string _path = GetSubPath(FilePath);
                _path = Path.Combine(GetRootPath(), EnsureNoParentSegments(_path));
                client.ClientRequest.QueryString.Add("filePath", _path);
                var responseBinary = client.ClientRequest.UploadFile(Url, FilePath);
                if (responseBinary.Length > 0)
                    return System.Text.Encoding.UTF8.GetString(responseBinary);
            }
            return string.Empty;

        }

        /// <summary>
        /// True only when all three checks pass. The checks short-circuit in this order, so the
        /// service lookup inside _isMaliciousFileRequest runs first on every call, and a path with
        /// a ".." segment makes it throw ArgumentException before the name checks are reached.
        /// </summary>
        public bool IsSafeFile(string file)
        {
            return !_isMaliciousFileRequest(file) && !_isRestrictedFile(file) && !_isPathRooted(file);
        }

        /// <summary>
        /// Wraps Path.IsPathRooted, so "/etc/x" and "C:\x" count as rooted, while "_files/x" does
        /// not.
        /// </summary>
        public bool _isPathRooted(string file)
        {            
            return Path.IsPathRooted(file);
        }

        /// <summary>
        /// True only when the service reports a FilePath exactly equal to the bare file name joined
        /// to the current directory and then sanitized. For a working directory "/app" and the file
        /// "a.txt", that means "/app/a.txt". An empty or missing FilePath gives false.
        /// </summary>
        public bool _isMaliciousFileRequest(string file)
        {
            var fileName = Path.GetFileName(file);
            var currentDirectory = Directory.GetCurrentDirectory();
            // SanitizeFilePath also strips any "wwwroot" in the working directory and cuts at a
            // "_files" in it, so the compared value can differ from the raw combined path.
            var serverPath = Path.Combine(currentDirectory, fileName);

            serverPath = SanitizeFilePath(serverPath);
            File FileInfo = GetFileInfo(file);
            if (FileInfo != null && !string.IsNullOrEmpty(FileInfo.FilePath))
            {
                return serverPath == FileInfo.FilePath;
            }
            return false;
        }

        /// <summary>
        /// Array Contains uses default string equality, so this is an exact, case-sensitive match
        /// of the whole argument against the two listed names.
        /// </summary>
        public bool _isRestrictedFile(string file)
        {
            return _restrictedFiles.Contains(file);
        }

        /// <summary>
        /// Holds names compared as whole strings by _isRestrictedFile; adding an entry extends the
        /// check with no other change.
        /// </summary>
        private static string[] _restrictedFiles = new string[] { "appsettings.json", "web.config" };
    }
  
}
