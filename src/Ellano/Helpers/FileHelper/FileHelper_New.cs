/*
 * Maps app-relative paths such as "~/_files/..." or backslash paths onto a physical tree under
 * wwwroot, rooted at the configured FileDirectory or else at the process current directory. It
 * saves, reads, copies, deletes and inspects files there, mostly in matching async and sync forms.
 * Most methods normalize slashes with SanitizeFilePath and then resolve with GetFullPath, which
 * trims everything before "_files" and checks the result with EnsureWithinDirectory. That check
 * throws UnauthorizedAccessException when a path leaves its base. Save methods build a per-tenant
 * Guid folder when no path is given, create the folder and an empty file, then write one payload
 * form. Apart from the static restricted-name list, the only shared input is the "FileDirectory"
 * configuration key, read anew by each method that needs it.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Ellano.Core.Helpers;
using Ellano.Configurations;
using System.Net;
using FileInfo = Ellano.Core.Helpers.Files.Infos.File;
using File = Ellano.Helpers.FileHelper.Requests.File;
using Ellano.Platform.Data;
using Microsoft.Win32.SafeHandles;
using System.Text.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Linq;

namespace Ellano.Helpers.FileHelper
{
    /// <summary>
    /// The local FileHelper StartupBase registers when FileProvider is not "1": files under
    /// wwwroot of FileDirectory (or the current directory).
    /// </summary>
    public class FileHelper : IFileHelper
    {
        ///<summary>
        /// Mentions Forbidden FileName
        ///</summary>
        private static string[] _restrictedFiles = new string[] { "appsettings.json", "web.config" };

        /// <summary>
        /// A path containing "~" anywhere is treated as app-relative and resolved under wwwroot,
        /// e.g. "~/_files/5/a.txt" becomes "_files/5/a.txt" and then
        /// "&lt;base&gt;/wwwroot/_files/5/a.txt". Any other path is taken relative to the process
        /// current directory. Either way, the containment check throws UnauthorizedAccessException
        /// before any read if the path escapes its base.
        /// </summary>
        public async Task<byte[]> ReadAllBytesAsync(string filePath)
        {
            var fullPath = string.Empty;
            if (filePath.Contains("~"))
            {
                var rootPath = GetRootPath();

                filePath = GetSubPath(filePath);
                fullPath = GetFullPath(filePath);
            }
            else
            {
                filePath = SanitizeFilePath(filePath);
                // When filePath is rooted, Path.Combine returns it unchanged, so an absolute input
                // passes only if it already lies beneath the current directory; a relative "../x"
                // normalizes outside it and throws.
                fullPath = Path.Combine(Directory.GetCurrentDirectory(), filePath);
                fullPath = EnsureWithinDirectory(Directory.GetCurrentDirectory(), fullPath);
            }
            var bytes = await System.IO.File.ReadAllBytesAsync(fullPath);

            return bytes;
        }


        /// <summary>
        /// Returns a "~/"-prefixed virtual path, not the physical one. The stored name is always
        /// FileName + "." + FileType. The target directory comes either from a fresh tenant Guid
        /// folder or from the caller's FilePath.
        /// </summary>
        public async Task<string> SaveFileAsync(ActionRequest request, File obj)
        {
            var rootPath = string.Empty;
            rootPath = GetRootPath();
            string currentPath;
            string virtualPath;
            if (string.IsNullOrEmpty(obj.FilePath))
            {
                // Example: tenant 7 gives "_files/documents/7/<guid>/" and currentPath
                // "wwwroot/_files/documents/7/<guid>/"; the new Guid puts each upload in its own
                // folder.
                virtualPath = "_files/documents/" + request.Identity.TenantId.ToString() + "/" + Guid.NewGuid().ToString() + "/";
                currentPath = rootPath + virtualPath;
            }
            else
            {
                var tempPath = SanitizeFilePath(obj.FilePath);

                if (tempPath.Contains("~/"))
                {
                    // Keeps only the text after the last "~/", e.g. "~/_files/x/" becomes
                    // "_files/x/" and "a/~/b/~/c" becomes "c".
                    tempPath = tempPath.Split("~/")[tempPath.Split("~/").Length - 1];
                }
                // If tempPath is rooted, Combine drops rootPath and returns tempPath alone; the
                // base check below then decides whether it is accepted.
                currentPath = Path.Combine(rootPath, tempPath);
                virtualPath = tempPath;
            }

            var uploadDirectory = "";
            var FileDirectory = ConfigurationRegistry.Configuration!["FileDirectory"];
            if (!string.IsNullOrEmpty(FileDirectory))
            {
                // With FileDirectory set, the pieces are joined as plain strings, e.g. "/data" +
                // "/" + "wwwroot/_files/..."; without it, the relative path is resolved against
                // the current directory.
                uploadDirectory = FileDirectory + "/" + currentPath;
            }
            else
            {
                uploadDirectory = Path.GetFullPath(currentPath);
            }

            // Runs before any directory is created, so an escaping path throws with nothing
            // written to disk. Only the throw matters here; the returned path is ignored.
            var baseDirectory = GetUploadBaseDirectory();
            EnsureWithinDirectory(baseDirectory, uploadDirectory);

            if (!Directory.Exists(uploadDirectory)) Directory.CreateDirectory(uploadDirectory);

            // The file name is checked again after joining, because separators or ".." inside
            // FileName or FileType can move the target even when the folder itself passed.
            var filePath = Path.Combine(uploadDirectory, obj.FileName + "." + obj.FileType);

            filePath = SanitizeFilePath(filePath);
            EnsureWithinDirectory(baseDirectory, filePath);

            virtualPath = SanitizeFilePath(virtualPath);

            // The empty file exists before any payload is written, so if ByteData, FileData and
            // Data are all empty, the result is a zero-length file. The handle from Create is
            // closed at once so the later writes can open the file.
            var fileExist = System.IO.File.Exists(filePath);
            if (!fileExist)
            {
                FileStream myFile = System.IO.File.Create(filePath);
                myFile.Close();
            }

            // ByteData is read here as UTF-8 JSON of an object whose values are byte numbers, e.g.
            // {"0":72,"1":105} gives bytes [72,105]. Values are copied in the dictionary's
            // enumeration order, not sorted by key. A value above 255 makes deserialization throw.
            if (obj.ByteData != null)
            {
                using (MemoryStream mstream = new MemoryStream(obj.ByteData!))
                {
                    var output = await System.Text.Json.JsonSerializer.DeserializeAsync(mstream, typeof(Dictionary<string, byte>), new JsonSerializerOptions() { WriteIndented = true });
                    var byteValue = (Dictionary<string, byte>)output!;
                    var valueCollect = byteValue.Values;
                    Byte[] byteArray = new Byte[valueCollect.Count];
                    valueCollect.CopyTo(byteArray, 0);

                    await System.IO.File.WriteAllBytesAsync(filePath, byteArray);
                }
            }
            else if (!string.IsNullOrEmpty(obj.FileData))
            {
                var bytes = Convert.FromBase64String(obj.FileData!);
                await System.IO.File.WriteAllBytesAsync(filePath, bytes);
            }
            else if (!string.IsNullOrEmpty(obj.Data))
            {
                await System.IO.File.WriteAllTextAsync(filePath, obj.Data);
            }

            // Example: virtualPath "_files/documents/7/<guid>/" and name "report.pdf" give
            // "~/_files/documents/7/<guid>/report.pdf". The sanitize step turns any backslash that
            // Path.Combine added on Windows into "/".
            var actualFilePath = "~/" + Path.Combine(virtualPath, obj.FileName + "." + obj.FileType);
            return SanitizeFilePath(actualFilePath);
        }

        /// <summary>
        /// Stores an uploaded form file in a new "_files/{tenant}/{guid}/" folder. The upload is
        /// any object exposing FileName and CopyToAsync, bound at runtime through dynamic. Unlike
        /// the other overload, it returns the physical path with forward slashes, not a "~/" path.
        /// </summary>
        public async Task<string> SaveFileAsync(ActionRequest request, dynamic FormCollection)
        {
            var rootPath = string.Empty;
            rootPath = GetRootPath();


            var virtualPath = "_files/" + request.Identity.TenantId.ToString() + "/" + Guid.NewGuid().ToString() + "/";
            var currentPath = rootPath + virtualPath;
            var uploadDirectory = "";
            var FileDirectory = ConfigurationRegistry.Configuration!["FileDirectory"];
            if (!string.IsNullOrEmpty(FileDirectory))
            {
                uploadDirectory = FileDirectory + "/" + currentPath;
            }
            else
            {
                uploadDirectory = Path.GetFullPath(currentPath);
            }

            if (!Directory.Exists(uploadDirectory)) Directory.CreateDirectory(uploadDirectory);

            // FileName is resolved at runtime; assigning to a string variable converts the dynamic
            // result and fails at runtime if it is not a string.
            string filePath = Path.Combine(uploadDirectory, FormCollection.FileName);

            filePath = SanitizeFilePath(filePath);
            // Containment is checked against the new upload folder itself, so a FileName such as
            // "../x" throws; by then the folder has already been created.
            EnsureWithinDirectory(uploadDirectory, filePath);

            virtualPath = SanitizeFilePath(virtualPath);


            var fileExist = System.IO.File.Exists(filePath);
            if (!fileExist)
            {
                FileStream myFile = System.IO.File.Create(filePath);
                myFile.Close();
            }
            // FileMode.Create truncates the placeholder, so the file ends up holding exactly the
            // bytes copied from the upload.
            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                await FormCollection.CopyToAsync(fs);
            }

            // Example result: "C:/app/wwwroot/_files/7/<guid>/a.png", i.e. the full physical
            // location.
            return SanitizeFilePath(filePath);
        }

        /// <summary>
        /// Returns false for null or empty input and for missing files. A path that resolves
        /// outside wwwroot throws from GetFullPath instead of returning false. Task.Delay(0) is
        /// already complete, so the method runs synchronously.
        /// </summary>
        public async Task<bool> IsFileExistsAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                await Task.Delay(0);
                filePath = SanitizeFilePath(filePath);

                filePath = GetFullPath(filePath);

                var fileInfo = new System.IO.FileInfo(filePath);

                if (fileInfo.Exists)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests the directory that contains the last path segment, via FileInfo.Directory, so
        /// "_files/7/abc" checks whether "_files/7" exists.
        /// </summary>
        public async Task<bool> IsDirectoryExistAsync(string directoryPath)
        {
            if (!string.IsNullOrEmpty(directoryPath))
            {
                await Task.Delay(0);

                directoryPath = SanitizeFilePath(directoryPath);

                directoryPath = GetFullPath(directoryPath);

                var fileInfo = new System.IO.FileInfo(directoryPath);

                if (fileInfo.Directory.Exists)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for empty input or a missing file. The file is opened ReadWrite, and the
        /// caller owns the returned reader and must dispose it to release the file.
        /// </summary>
        public async Task<StreamReader> GetStreamReaderAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);

                filePath = GetFullPath(filePath);

                var fileInfo = new System.IO.FileInfo(filePath);

                await Task.Delay(0);

                if (fileInfo.Exists)
                {
                    return new StreamReader(System.IO.File.Open(fileInfo.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                }
            }

            return null!;
        }

        /// <summary>
        /// Same resolution and null rule as GetStreamReaderAsync, but returns the raw ReadWrite
        /// stream, which the caller must dispose.
        /// </summary>
        public async Task<Stream> GetStreamAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                await Task.Delay(0);

                filePath = SanitizeFilePath(filePath);

                filePath = GetFullPath(filePath);

                var fileInfo = new System.IO.FileInfo(filePath);

                if (fileInfo.Exists)
                {
                    return System.IO.File.Open(fileInfo.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                }
            }

            return null!;
        }

        /// <summary>
        /// Returns false only for null or empty input. For any other path it returns true whether
        /// or not a file was there, so true means no file remains at that path.
        /// </summary>
        public async Task<bool> DeleteFileAsync(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                await Task.Delay(0);

                filePath = SanitizeFilePath(filePath);

                filePath = GetFullPath(filePath);

                var fileInfo = new System.IO.FileInfo(filePath);

                if (fileInfo.Exists)
                {
                    System.IO.File.Delete(fileInfo.FullName);

                    return true;
                }
                return true;
            }

            return false;
        }


        /// <summary>
        /// Removes the directory that contains the last segment: "_files/7/abc/x.txt" deletes every
        /// file directly in "_files/7/abc" and then that folder. Directory.Delete is non-recursive,
        /// so a remaining subfolder makes it throw IOException. The result is true in every
        /// non-throwing case, including empty input.
        /// </summary>
        public async Task<bool> DeleteDirectoryAsync(string directoryPath)
        {
            if (!string.IsNullOrEmpty(directoryPath))
            {
                await Task.Delay(0);

                directoryPath = SanitizeFilePath(directoryPath);

                directoryPath = GetFullPath(directoryPath);

                var fileInfo = new System.IO.FileInfo(directoryPath);

                if (fileInfo.Directory.Exists)
                {
                    string[] Files = Directory.GetFiles(fileInfo.DirectoryName);

                    if (Files.Length > 0)
                    {
                        foreach (var file in Files)
                        {
                            System.IO.File.Delete(file);
                        }
                    }

                    Directory.Delete(fileInfo.DirectoryName);

                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the folder that contains the last segment, so "_files/7/new/placeholder" creates
        /// "_files/7/new". Returns true only when it had to create it, and false when it already
        /// existed or the input was empty.
        /// </summary>
        public async Task<bool> CreateDirectoryAsync(string directoryPath)
        {
            if (!string.IsNullOrEmpty(directoryPath))
            {
                await Task.Delay(0);

                directoryPath = SanitizeFilePath(directoryPath);

                directoryPath = GetFullPath(directoryPath);

                var fileInfo = new System.IO.FileInfo(directoryPath);

                if (!fileInfo.Directory.Exists)
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);

                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Both paths resolve under wwwroot and go through the containment check. Returns false
        /// when either path is empty or the source is missing. The destination's folder is created
        /// if needed, the destination is truncated, and the source content is copied in. The source
        /// is opened ReadWrite, so a read-only or locked source throws.
        /// </summary>
        public async Task<bool> CopyFileAsync(string sourcePath, string destPath)
        {
            if (!string.IsNullOrEmpty(sourcePath) && !string.IsNullOrEmpty(destPath))
            {
                await Task.Delay(0);

                sourcePath = SanitizeFilePath(sourcePath);

                sourcePath = GetFullPath(sourcePath);



                System.IO.FileInfo _fileInfo = new System.IO.FileInfo(sourcePath);

                if (_fileInfo.Exists)
                {
                    destPath = SanitizeFilePath(destPath);

                    destPath = GetFullPath(destPath);

                    using (var fs = System.IO.File.Open(sourcePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        var fileInfo = new System.IO.FileInfo(destPath);

                        if (!fileInfo.Directory.Exists)
                        {
                            Directory.CreateDirectory(fileInfo.DirectoryName);
                        }

                        if (!fileInfo.Exists)
                        {
                            FileStream _file = System.IO.File.Create(fileInfo.FullName);

                            //close immediately 
                            await _file.DisposeAsync();
                        }

                        using (var file = System.IO.File.Open(destPath, FileMode.Create, FileAccess.ReadWrite))
                        {
                            await fs.CopyToAsync(file);

                            return true;
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// The generated path here ends with FileName itself, so "uploadDirectory" is the full
        /// target file path and no FileType is appended. The last segment of the final path
        /// overwrites obj.FileName, which the caller can see. The result is in "_files/..." form
        /// without "~/".
        /// </summary>
        public async Task<string> SaveFileAsync(Core.Helpers.Files.Requests.File obj, long tenantId)
        {
            var rootPath = string.Empty;
            rootPath = GetRootPath();
            await Task.Delay(0);
            string currentPath;
            string virtualPath;
            if (string.IsNullOrEmpty(obj.FilePath))
            {
                // Example: tenant 7 and FileName "a.pdf" give "_files/documents/7/<guid>/a.pdf".
                virtualPath = "_files/documents/" + tenantId.ToString() + "/" + Guid.NewGuid().ToString() + "/" + obj.FileName;
                
                currentPath = rootPath + virtualPath;
            }
            else
            {
                var tempPath = SanitizeFilePath(obj.FilePath);

                if (tempPath.Contains("~/"))
                {
                    tempPath = tempPath.Split("~/")[tempPath.Split("~/").Length - 1];
                }
                currentPath = Path.Combine(rootPath, tempPath);
                virtualPath = tempPath;
            }

            var uploadDirectory = "";
            var FileDirectory = ConfigurationRegistry.Configuration!["FileDirectory"];
            if (!string.IsNullOrEmpty(FileDirectory))
            {
                uploadDirectory = FileDirectory + "/" + currentPath;
            }
            else
            {
                uploadDirectory = Path.GetFullPath(currentPath);
            }

            EnsureWithinDirectory(GetUploadBaseDirectory(), uploadDirectory);

            // FileInfo.Name takes the last segment, so with a caller-given FilePath such as
            // "_files/x/b.txt" the stored name becomes "b.txt".
            var fileInfo = new System.IO.FileInfo(uploadDirectory);
            obj.FileName = fileInfo.Name;

            if (!fileInfo.Directory.Exists) Directory.CreateDirectory(fileInfo.Directory.FullName);

            var filePath = SanitizeFilePath(fileInfo.FullName);

            virtualPath = SanitizeFilePath(virtualPath);

            var fileExist = System.IO.File.Exists(filePath);
            if (!fileExist)
            {
                FileStream myFile = System.IO.File.Create(filePath);
                myFile.Close();
            }

            if (obj.ByteData != null)
            {
                // The same JSON byte-dictionary decoding as the request overload, but the JSON is
                // decoded to a string first and parsed synchronously.
                var json = System.Text.Encoding.UTF8.GetString(obj.ByteData);
                var s = JsonSerializer.Deserialize(json!, typeof(Dictionary<string, byte>), new JsonSerializerOptions() { WriteIndented = true });
                var v = (Dictionary<string, byte>)s!;
                var v1 = v.Values;
                Byte[] byteArray = new Byte[v1.Count];
                v1.CopyTo(byteArray, 0);

                await System.IO.File.WriteAllBytesAsync(filePath, byteArray);
            }
            else if (!string.IsNullOrEmpty(obj.FileData))
            {
                var bytes = Convert.FromBase64String(obj.FileData!);
                await System.IO.File.WriteAllBytesAsync(filePath, bytes);
            }
            else if (!string.IsNullOrEmpty(obj.Data))
            {
                await System.IO.File.WriteAllTextAsync(filePath, obj.Data);
            }


           // Example: "C:/app/wwwroot/_files/documents/7/<guid>/a.pdf" gives
           // "_files/documents/7/<guid>/a.pdf". A path without "_files" is returned in full with
           // forward slashes.
           return GetSubPath(fileInfo.FullName);
        }



        /// <summary>
        /// Same flow as the request-based form overload, with the tenant passed in directly; it
        /// returns the physical path with forward slashes.
        /// </summary>
        public async Task<string> SaveFileFromFormAsync(dynamic FormCollection, long tenantId)
        {
            var rootPath = string.Empty;
            rootPath = GetRootPath();

            var virtualPath = "_files/" + tenantId.ToString() + "/" + Guid.NewGuid().ToString() + "/";
            var currentPath = rootPath + virtualPath;
            var uploadDirectory = "";
            var FileDirectory = ConfigurationRegistry.Configuration!["FileDirectory"];
            if (!string.IsNullOrEmpty(FileDirectory))
            {
                uploadDirectory = FileDirectory + "/" + currentPath;
            }
            else
            {
                uploadDirectory = Path.GetFullPath(currentPath);
            }

            if (!Directory.Exists(uploadDirectory)) Directory.CreateDirectory(uploadDirectory);

            string filePath = Path.Combine(uploadDirectory, FormCollection.FileName);

            filePath = SanitizeFilePath(filePath);
            EnsureWithinDirectory(uploadDirectory, filePath);

            virtualPath = SanitizeFilePath(virtualPath);


            var fileExist = System.IO.File.Exists(filePath);
            if (!fileExist)
            {
                FileStream myFile = System.IO.File.Create(filePath);
                myFile.Close();
            }
            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                await FormCollection.CopyToAsync(fs);
            }

            return SanitizeFilePath(filePath);
        }


        /// <summary>
        /// Returns null when the path fails IsSafeFile or the file is missing. Otherwise the result
        /// carries both the raw bytes and their base64 text. FilePath is the physical path,
        /// FileName has no extension, and FileType keeps the leading dot, e.g. ".pdf".
        /// </summary>
        public async Task<Core.Helpers.Files.Requests.File> GetBase64Async(string filePath)
        {
            var fileInfo = default(Core.Helpers.Files.Requests.File);
            filePath = SanitizeFilePath(filePath);

            // The safety check runs on the sanitized but unresolved input, so rooted inputs like
            // "C:/x" or "/etc/x" are rejected before GetFullPath is reached.
            if (IsSafeFile(filePath))
            {
                filePath = GetFullPath(filePath);

                var _fileInfo = new System.IO.FileInfo(filePath);

                if(_fileInfo.Exists)
                {
                    var bytes = await System.IO.File.ReadAllBytesAsync(filePath);

                    var file = Convert.ToBase64String(bytes);

                    var fileName = Path.GetFileNameWithoutExtension(Path.GetFileName(filePath));

                    var fileData = new System.IO.FileInfo(filePath);
                    return new Core.Helpers.Files.Requests.File(file, filePath)
                    {
                        FilePath = filePath,
                        FileName = fileName,
                        FileType = fileData.Extension,
                        ByteData = bytes,
                        FileData = file
                    };
                }
            }

            return fileInfo;
        }


        /// <summary>
        /// There is no empty-path guard. The whole file is read into memory and base64-encoded. For
        /// a missing file, Exists is false, FileData is "" and ByteData is null. All returned paths
        /// are in "_files/..." form via GetSubPath.
        /// </summary>
        public async Task<FileInfo> GetFileInfoAsync(string filePath)
        {
            filePath = GetFullPath(filePath);

            var _fileInfo = new System.IO.FileInfo(filePath);

            var fileData = string.Empty;
            byte[]? bytes = null;
            if (_fileInfo.Exists) {
                bytes = await System.IO.File.ReadAllBytesAsync(filePath);
                fileData = Convert.ToBase64String(bytes);
            }


            var fileInfo = new FileInfo
            {
                FileData = fileData,
                FileName = _fileInfo.Name,
                FullName = GetSubPath(_fileInfo.FullName),
                Exists = _fileInfo.Exists,
                DirectoryExist = _fileInfo.Directory.Exists,
                DirectoryName = GetSubPath(_fileInfo.DirectoryName),
                ByteData = bytes,
                FilePath = GetSubPath(_fileInfo.FullName),
                FileType = _fileInfo.Extension
            };

            return fileInfo;
        }


        /// <summary>
        /// Touches no file; it only returns GetSubPath of the input, e.g.
        /// "C:/app/wwwroot/_files/x.bin" gives "_files/x.bin".
        /// </summary>
        public async Task<string> SaveLargFileAsync(string FilePath)
        {
            await Task.Delay(0);
            return GetSubPath(FilePath);
        }

        public string SanitizeFilePath(string filePath)
        {

            // Double backslashes are replaced before single ones, so a\\b\c becomes "a/b/c".
            // Nothing else changes: ".." and "~" pass through, and null input throws
            // NullReferenceException.
            filePath = filePath.Replace("\\\\", "/").Replace("\\", "/");

            return filePath;
        }
        /// <summary>
        /// The trailing slash matters because several callers join by plain concatenation, e.g.
        /// "wwwroot/" + "_files/7/".
        /// </summary>
        protected internal string GetRootPath()
        {
            string rootPath = string.Empty;

            rootPath = "wwwroot/";

            return rootPath;
        }

        //convert to part path
        protected internal string GetSubPath(string filePath)
        {
            filePath = filePath.Replace("\\\\", "/").Replace("\\", "/");

            // This is a plain substring match on the first "_files": "~/_files/7/a.txt" becomes
            // "_files/7/a.txt" and "C:/app/wwwroot/_files/x" becomes "_files/x". Without a match,
            // only the slashes change, so "~/docs/a.txt" keeps its "~".
            var index = filePath.IndexOf("_files");

            if(index != -1)
            {
                filePath = filePath.Substring(index);
            }

            return filePath;
        }
        /// <summary>
        /// Example with FileDirectory "/data": "~/_files/7/a.txt" gives
        /// "/data/wwwroot/_files/7/a.txt". The path must stay under "&lt;base&gt;/wwwroot/" or
        /// UnauthorizedAccessException is thrown. The combined path is returned un-normalized,
        /// because EnsureWithinDirectory returns its input.
        /// </summary>
        public string GetFullPath(string filePath)
        {
            var  rootPath = GetRootPath();

            filePath = GetSubPath(filePath);
            var FileDirectory = ConfigurationRegistry.Configuration!["FileDirectory"];
            var fileFullPath = "";
            if (!string.IsNullOrEmpty(FileDirectory))
            {
                fileFullPath = Path.Combine(FileDirectory, Path.Combine(rootPath, filePath));
                fileFullPath = EnsureWithinDirectory(Path.Combine(FileDirectory, rootPath), fileFullPath);
            }
            else
            {
                fileFullPath = Path.Combine(Directory.GetCurrentDirectory(), Path.Combine(rootPath, filePath));
                fileFullPath = EnsureWithinDirectory(Path.Combine(Directory.GetCurrentDirectory(), rootPath), fileFullPath);
            }
            return fileFullPath;
        }

        /// <summary>
        /// Builds the base the same way the save methods build uploadDirectory, plain concatenation
        /// when FileDirectory is set, so both sides of the containment check share one form.
        /// </summary>
        private string GetUploadBaseDirectory()
        {
            var rootPath = GetRootPath();
            var fileDirectory = ConfigurationRegistry.Configuration!["FileDirectory"];
            return !string.IsNullOrEmpty(fileDirectory) ? fileDirectory + "/" + rootPath : Path.GetFullPath(rootPath);
        }

        /// <summary>
        /// Both sides are normalized with Path.GetFullPath, which resolves relative paths against
        /// the current directory and collapses "..". The base gets a trailing separator so
        /// "/data/wwwroot2" cannot pass as inside "/data/wwwroot/". The comparison is ordinal and
        /// case-sensitive, and the base itself also passes. Example: base "/data/wwwroot" and path
        /// "/data/wwwroot/../secret" normalize to "/data/secret", which throws. On success, the
        /// original path is returned unchanged so callers can chain.
        /// </summary>
        private string EnsureWithinDirectory(string baseDirectory, string path)
        {
            var basePath = Path.GetFullPath(SanitizeFilePath(baseDirectory));
            if (!basePath.EndsWith(Path.DirectorySeparatorChar))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            var fullPath = Path.GetFullPath(SanitizeFilePath(path));
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath + Path.DirectorySeparatorChar != basePath)
            {
                throw new UnauthorizedAccessException("Access to the path '" + path + "' is denied.");
            }
            return path;
        }
        /// <summary>
        /// Synchronous form of GetBase64Async, which also returns null for null or empty input
        /// before any check runs.
        /// </summary>
        public Core.Helpers.Files.Requests.File GetBase64(string filePath)
        {
            var file = default(Core.Helpers.Files.Requests.File);
            if (!string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);

                if (IsSafeFile(filePath))
                {
                    filePath = GetFullPath(filePath);

                    var fileInfo = new System.IO.FileInfo(filePath);

                    if (fileInfo.Exists)
                    {
                        var bytes = System.IO.File.ReadAllBytes(filePath);

                        var fileData = Convert.ToBase64String(bytes);
                        var fileName = Path.GetFileNameWithoutExtension(Path.GetFileName(filePath));
                        var fileInformation = new System.IO.FileInfo(filePath);
                        return new Core.Helpers.Files.Requests.File(fileData, filePath)
                        {
                            FilePath = filePath,
                            FileName = fileName,
                            FileType = fileInformation.Extension,
                            ByteData = bytes,
                            FileData = fileData
                        };
                    }
                }
            }
            return file;
        }
        public string CreateTempPath(Request request)
        {
            return CreateTempPath(request.Identity.TenantId);
        }
        /// <summary>
        /// The folder is relative to the current directory and ignores FileDirectory. Example:
        /// tenant 7 gives "wwwroot/_files/temp/7/&lt;guid&gt;", with no trailing slash.
        /// </summary>
        public string CreateTempPath(long tenantid)
        {
            var tempPath = "wwwroot/_files/temp/" + tenantid.ToString() + "/" + Guid.NewGuid().ToString();

            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);

            return tempPath;
        }
        /// <summary>
        /// Also relative to the current directory regardless of FileDirectory. It is returned with
        /// a trailing slash, e.g. "wwwroot/_files/7/&lt;guid&gt;/".
        /// </summary>
        public string CreateTempFilePath(long tenantid)
        {
            var rootPath = GetRootPath();
            var virtualPath = "_files/" + tenantid.ToString() + "/" + Guid.NewGuid().ToString() + "/";
            var currentPath = rootPath + virtualPath;

            if (!Directory.Exists(currentPath)) Directory.CreateDirectory(currentPath);

            currentPath = SanitizeFilePath(currentPath);

            return currentPath;
        }
        /// <summary>
        /// Synchronous form of ReadAllBytesAsync with the same "~" rule and the same containment
        /// checks.
        /// </summary>
        public byte[] ReadAllBytes(string filePath)
        {
            var fullPath = string.Empty;
            if (filePath.Contains("~"))
            {
                var rootPath = GetRootPath();

                filePath = GetSubPath(filePath);
                fullPath = GetFullPath(filePath);
            }
            else
            {
                filePath = SanitizeFilePath(filePath);
                fullPath = Path.Combine(Directory.GetCurrentDirectory(), filePath);
                fullPath = EnsureWithinDirectory(Directory.GetCurrentDirectory(), fullPath);
            }
            var bytes = System.IO.File.ReadAllBytes(fullPath);

            return bytes;
        }
        /// <summary>
        /// Synchronous save that returns the "_files/..." form. Unlike the async overloads,
        /// ByteData is written as raw bytes with no JSON decoding. FileName and FileType are both
        /// taken from the final path.
        /// </summary>
        public string SaveFile(Core.Helpers.Files.Requests.File obj, long tenantId)
        {
            var rootPath = string.Empty;
            rootPath = GetRootPath();
            string currentPath;
            string virtualPath;
            if (string.IsNullOrEmpty(obj.FilePath))
            {
                virtualPath = "_files/documents/" + tenantId.ToString() + "/" + Guid.NewGuid().ToString() + "/" + obj.FileName;
                
                currentPath = rootPath + virtualPath;
            }
            else
            {
                var tempPath = SanitizeFilePath(obj.FilePath);
                tempPath = GetSubPath(obj.FilePath);

                if (tempPath.Contains("~/"))
                {
                    tempPath = tempPath.Split("~/")[tempPath.Split("~/").Length - 1];
                }
                currentPath = Path.Combine(rootPath, tempPath);
                virtualPath = tempPath;
            }

            var uploadDirectory = "";
            var FileDirectory = ConfigurationRegistry.Configuration!["FileDirectory"];
            if (!string.IsNullOrEmpty(FileDirectory))
            {
                uploadDirectory = FileDirectory + "/" + currentPath;
            }
            else
            {
                uploadDirectory = Path.GetFullPath(currentPath);
            }

            

            EnsureWithinDirectory(GetUploadBaseDirectory(), uploadDirectory);

            var fileInfo = new System.IO.FileInfo(uploadDirectory);
            obj.FileName = fileInfo.Name;
            // Extension keeps the leading dot, e.g. "a.pdf" gives ".pdf", and is empty when the
            // name has no extension.
            obj.FileType = fileInfo.Extension;
            if (!fileInfo.Directory.Exists) Directory.CreateDirectory(fileInfo.Directory.FullName);

            var filePath = SanitizeFilePath(fileInfo.FullName);

            virtualPath = SanitizeFilePath(virtualPath);

            var fileExist = System.IO.File.Exists(filePath);
            if (!fileExist)
            {
                FileStream myFile = System.IO.File.Create(filePath);
                myFile.Close();
            }

            if (obj.ByteData != null)
            {
                System.IO.File.WriteAllBytes(filePath, obj.ByteData);
            }
            else if (!string.IsNullOrEmpty(obj.FileData))
            {
                var bytes = Convert.FromBase64String(obj.FileData!);
                System.IO.File.WriteAllBytes(filePath, bytes);
            }
            else if (!string.IsNullOrEmpty(obj.Data))
            {
                System.IO.File.WriteAllText(filePath, obj.Data);
            }

            var actualFilePath = Path.Combine(virtualPath, obj.FileName);
            return GetSubPath(fileInfo.FullName);
        }
        /// <summary>
        /// Synchronous form upload into a new "_files/{tenant}/{guid}/" folder. It returns
        /// "_files/{tenant}/{guid}/{name}" rather than the physical path, and calls CopyTo on the
        /// upload object at runtime.
        /// </summary>
        public string SaveFile(long tenantId, dynamic FormCollection)
        {
            var rootPath = string.Empty;
            rootPath = GetRootPath();
            var virtualPath = "_files/" + tenantId.ToString() + "/" + Guid.NewGuid().ToString() + "/";
            var currentPath = rootPath + virtualPath;
            var uploadDirectory = "";
            var FileDirectory = ConfigurationRegistry.Configuration!["FileDirectory"];
            if (!string.IsNullOrEmpty(FileDirectory))
            {
                uploadDirectory = FileDirectory + "/" + currentPath;
            }
            else
            {
                uploadDirectory = Path.GetFullPath(currentPath);
            }

            if (!Directory.Exists(uploadDirectory)) Directory.CreateDirectory(uploadDirectory);
            

            string filePath = SanitizeFilePath(Path.Combine(uploadDirectory, FormCollection.FileName));
            EnsureWithinDirectory(uploadDirectory, filePath);

            virtualPath = SanitizeFilePath(virtualPath);


            var fileExist = System.IO.File.Exists(filePath);
            if (!fileExist)
            {
                FileStream myFile = System.IO.File.Create(filePath);
                myFile.Close();
            }
            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                FormCollection.CopyTo(fs);
            }

           return GetSubPath(filePath);
        }


        /// <summary>
        /// Returns true only when a file existed and was deleted, unlike DeleteFile(string), which
        /// also returns true for a missing file. The resolved path must lie under both the wwwroot
        /// base from GetFullPath and the upload base.
        /// </summary>
        public bool DeleteFile(ActionRequest request, string filePath)
        {
            bool isSuccess = false;
            var rootPath = GetRootPath();
            filePath = GetSubPath(filePath);
            var bath = GetFullPath(filePath);
            EnsureWithinDirectory(GetUploadBaseDirectory(), bath);

            if (System.IO.File.Exists(bath))
            {
                System.IO.File.Delete(bath);
                isSuccess = true;
            }
            return isSuccess;
        }

        /// <summary>
        /// Writes the payload to a local file and then uploads it with WebClient using the FTP
        /// "STOR" command. The target is the configured "DefaultftpSetting:setting" value + "/" +
        /// name.type, with the username and password read from configuration. It returns the local
        /// physical path. Without FilePath, the local folder is "wwwroot/_files/{tenant}/{guid}/"
        /// under the current directory.
        /// </summary>
        public string SaveFtpFile_Delete(ActionRequest request, File obj)
        {
            string relativeFilePath, filePath;
            string profile_picture = "";
            string destinationPath = "";
            var ftpFolder = ConfigurationRegistry.Configuration!["DefaultftpSetting:setting"];
            if (string.IsNullOrEmpty(obj.FilePath))
            {
                relativeFilePath = "wwwroot/_files/" + request.Identity.TenantId.ToString() + "/" + Guid.NewGuid().ToString() + "/";
                profile_picture = relativeFilePath;
            }
            else
            {
                relativeFilePath = ftpFolder + obj.FilePath;
            }

            destinationPath = ftpFolder + relativeFilePath + obj.FileName + "." + obj.FileType;



            var uploadDirectory = Path.GetFullPath(relativeFilePath);

            if (!Directory.Exists(uploadDirectory)) Directory.CreateDirectory(uploadDirectory);
            filePath = Path.Combine(uploadDirectory, obj.FileName + "." + obj.FileType);
            // Only the file name is checked here, against its own folder, so separators or ".." in
            // FileName or FileType throw before anything is written.
            EnsureWithinDirectory(uploadDirectory, filePath);

            var fileExist = System.IO.File.Exists(filePath);
            if (!fileExist)
            {
                FileStream file = System.IO.File.Create(filePath);
                file.Close();
            }
            if (obj.ByteData != null)
            {
                // ByteData uses the same JSON byte-dictionary format as SaveFileAsync, decoded
                // synchronously.
                var output = JsonSerializer.Deserialize(System.Text.Encoding.UTF8.GetString(obj.ByteData), typeof(Dictionary<string, byte>));
                var valueCollect = ((Dictionary<string, byte>)output!).Values;
                Byte[] byteArray = new Byte[valueCollect.Count];
                valueCollect.CopyTo(byteArray, 0);
                System.IO.File.WriteAllBytes(filePath, byteArray);
            }
            else if (!string.IsNullOrEmpty(obj.FileData))
            {
                System.IO.File.WriteAllBytes(filePath, Convert.FromBase64String(obj.FileData!));
            }
            else if (!string.IsNullOrEmpty(obj.Data))
            {
                System.IO.File.WriteAllText(filePath, obj.Data);
            }
            using (WebClient client = new WebClient())
            {
                client.Credentials = new NetworkCredential(ConfigurationRegistry.Configuration!["DefaultftpSetting:username"], ConfigurationRegistry.Configuration!["DefaultftpSetting:password"]);
                client.UploadFile(ftpFolder + "/" + obj.FileName + "." + obj.FileType, "STOR", filePath);
            }

            return filePath;
        }

        /// <summary>
        /// A path counts as safe only when all three checks return false; rooted paths, the bare
        /// restricted names and files directly in the current directory are all rejected.
        /// </summary>
        public bool IsSafeFile(string file)
        {
            return !_isMaliciousFileRequest(file) && !_isRestrictedFile(file) && !_isPathRooted(file);
        }
        public bool _isPathRooted(string file)
        {
            // True for paths such as "/x" or "C:/x"; relative and "~/..." paths return false.
            return Path.IsPathRooted(file);
        }
        /// <summary>
        /// Flags a path whose resolved location equals currentDirectory + "/" + its own file name,
        /// i.e. a file sitting directly in the process directory. "appsettings.json" gives true,
        /// while "wwwroot/a.txt" resolves to "&lt;cwd&gt;/wwwroot/a.txt" against
        /// "&lt;cwd&gt;/a.txt" and gives false. Both sides are compared as sanitized strings
        /// without normalization.
        /// </summary>
        public bool _isMaliciousFileRequest(string file)
        {
            var fileName = Path.GetFileName(file);

            var currentPath = Directory.GetCurrentDirectory();

            var absPath = Path.Combine(currentPath, fileName);

            absPath = SanitizeFilePath(absPath);

            var fileInfoPath = _getFullFilePath(file);

            return absPath == fileInfoPath;
        }

        public bool _isRestrictedFile(string file)
        {
            // Matches only when the whole string equals a listed name exactly, using
            // case-sensitive default string equality.
            return _restrictedFiles.Contains(file);
        }
        /// <summary>
        /// "~" paths go through GetFullPath and can throw UnauthorizedAccessException. Other paths
        /// are only joined to the current directory, without normalization, and returned with
        /// forward slashes.
        /// </summary>
        public string _getFullFilePath(string path)
        {
            var fullPath = string.Empty;
            if (path.Contains("~"))
            {
                fullPath = GetFullPath(path);
            }
            else
            {
                var currentPath = Directory.GetCurrentDirectory();

                fullPath = Path.Combine(currentPath, path);
            }

            fullPath = SanitizeFilePath(fullPath);

            return fullPath;
        }

        /// <summary>
        /// Creates the folder containing the last segment, like CreateDirectoryAsync, but returns
        /// true in every non-throwing case, including empty input and an existing folder.
        /// </summary>
        public bool CreateDirectory(string directoryPath)
        {
            if (!string.IsNullOrEmpty(directoryPath))
            {
                directoryPath = SanitizeFilePath(directoryPath);

                directoryPath = GetFullPath(directoryPath);

                var fileInfo = new System.IO.FileInfo(directoryPath);

                if (!fileInfo.Directory.Exists)
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);

                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Synchronous form of DeleteDirectoryAsync: it deletes the files directly inside the
        /// containing folder and then the folder itself, and returns true in every non-throwing
        /// case.
        /// </summary>
        public bool DeleteDirectory(string directoryPath)
        {
            if (!string.IsNullOrEmpty(directoryPath))
            {
                directoryPath = SanitizeFilePath(directoryPath);

                directoryPath = GetFullPath(directoryPath);

                var fileInfo = new System.IO.FileInfo(directoryPath);

                if (fileInfo.Directory.Exists)
                {
                    string[] Files = Directory.GetFiles(fileInfo.DirectoryName);

                    if (Files.Length > 0)
                    {
                        foreach (var file in Files)
                        {
                            System.IO.File.Delete(file);
                        }
                    }

                    Directory.Delete(fileInfo.DirectoryName);

                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Synchronous form of IsDirectoryExistAsync; it checks the folder that contains the last
        /// segment.
        /// </summary>
        public bool IsDirectoryExist(string directoryPath)
        {
            if (!string.IsNullOrEmpty(directoryPath))
            {
                directoryPath = SanitizeFilePath(directoryPath);

                directoryPath = GetFullPath(directoryPath);

                var fileInfo = new System.IO.FileInfo(directoryPath);

                if (fileInfo.Directory.Exists)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false only for null or empty input, and true otherwise whether or not a file was
        /// found.
        /// </summary>
        public bool DeleteFile(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);

                filePath = GetFullPath(filePath);

                var fileInfo = new System.IO.FileInfo(filePath);

                if (fileInfo.Exists)
                {
                    System.IO.File.Delete(fileInfo.FullName);

                    return true;
                }
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Synchronous form of CopyFileAsync with the same rules: false on empty input or a missing
        /// source, and the destination is truncated before copying.
        /// </summary>
        public bool CopyFile(string sourcePath, string destPath)
        {
            if (!string.IsNullOrEmpty(sourcePath) && !string.IsNullOrEmpty(destPath))
            {
                sourcePath = SanitizeFilePath(sourcePath);

                sourcePath = GetFullPath(sourcePath);

                System.IO.FileInfo _fileInfo = new System.IO.FileInfo(sourcePath);

                if (_fileInfo.Exists)
                {
                    destPath = SanitizeFilePath(destPath);

                    destPath = GetFullPath(destPath);

                    using (var fs = System.IO.File.Open(sourcePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        var fileInfo = new System.IO.FileInfo(destPath);

                        if (!fileInfo.Directory.Exists)
                        {
                            Directory.CreateDirectory(fileInfo.DirectoryName);
                        }

                        if (!fileInfo.Exists)
                        {
                            FileStream _file = System.IO.File.Create(fileInfo.FullName);

                            //close immediately 
                            _file.Dispose();
                        }

                        using (var file = System.IO.File.Open(destPath, FileMode.Create, FileAccess.ReadWrite))
                        {
                            fs.CopyTo(file);

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Synchronous form of IsFileExistsAsync; an escaping path throws rather than returning
        /// false.
        /// </summary>
        public bool IsFileExists(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);

                filePath = GetFullPath(filePath);

                var fileInfo = new System.IO.FileInfo(filePath);

                if (fileInfo.Exists)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a ReadWrite stream the caller must dispose, or null for empty input or a missing
        /// file.
        /// </summary>
        public Stream GetStream(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);

                filePath = GetFullPath(filePath);

                var fileInfo = new System.IO.FileInfo(filePath);

                if (fileInfo.Exists)
                {
                    return System.IO.File.Open(fileInfo.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                }
            }

            return null;
        }

        /// <summary>
        /// Wraps the same ReadWrite stream in a StreamReader, or returns null for empty input or a
        /// missing file; disposing the reader releases the file.
        /// </summary>
        public StreamReader GetStreamReader(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                filePath = SanitizeFilePath(filePath);

                filePath = GetFullPath(filePath);

                var fileInfo = new System.IO.FileInfo(filePath);

                if (fileInfo.Exists)
                {
                    return new StreamReader(System.IO.File.Open(fileInfo.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                }
            }

            return null;
        }

        /// <summary>
        /// Synchronous form of GetFileInfoAsync: a missing file still yields an object, with Exists
        /// false and ByteData null.
        /// </summary>
        public FileInfo GetFileInfo(string filePath)
        {
            filePath = GetFullPath(filePath);

            var _fileInfo = new System.IO.FileInfo(filePath);

            var fileData = string.Empty;
            byte[]? bytes = null;
            if (_fileInfo.Exists)
            {
                bytes = System.IO.File.ReadAllBytes(filePath);
                fileData = Convert.ToBase64String(bytes);
            }


            var fileInfo = new FileInfo
            {
                FileData = fileData,
                FileName = _fileInfo.Name,
                FullName = GetSubPath(_fileInfo.FullName),
                Exists = _fileInfo.Exists,
                DirectoryExist = _fileInfo.Directory.Exists,
                DirectoryName = GetSubPath(_fileInfo.DirectoryName),
                ByteData = bytes,
                FilePath = GetSubPath(_fileInfo.FullName),
                FileType = _fileInfo.Extension
            };

            return fileInfo;
        }


        /// <summary>
        /// Like SaveLargFileAsync, this only maps the path to its "_files/..." form without
        /// touching the disk.
        /// </summary>
        public string SaveLargFile(string FilePath)
        {
            return GetSubPath(FilePath);
        }
    }
}
