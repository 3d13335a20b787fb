/*
 * Defines file and directory operations, most in async and sync pairs, returning success flags,
 * streams, saved paths or file descriptions. The aliases bind File and FileInfo to the types in
 * Files.Requests and Files.Infos, not to System.IO or to the FileHelper.Object classes of the same
 * names. Saving files and building temp paths take a tenant id.
 */
using System.IO;
using System.Threading.Tasks;
using File = Ellano.Core.Helpers.Files.Requests.File;
using FileInfo = Ellano.Core.Helpers.Files.Infos.File;

namespace Ellano.Core.Helpers
{
    public interface IFileHelper
    {
        Task<bool> IsDirectoryExistAsync(string filePath);
        Task<bool> DeleteDirectoryAsync(string directoryPath);
        Task<bool> CreateDirectoryAsync(string directoryPath);
        Task<bool> IsFileExistsAsync(string filePath);
        Task<StreamReader> GetStreamReaderAsync(string filePath);
        Task<Stream> GetStreamAsync(string filePath);
        Task<bool> DeleteFileAsync(string filePath);
        Task<bool> CopyFileAsync(string sourcePath, string destPath);
        Task<string> SaveFileAsync(File file,long TenantId);
        Task<File> GetBase64Async(string filePath);
        /// <summary>
        /// The form file is typed as object, so implementations must cast it themselves.
        /// </summary>
        Task<string> SaveFileFromFormAsync(object FormCollection, long tenantId);
        string CreateTempPath(long tenantid);
        string SanitizeFilePath(string filePath);
        string GetFullPath(string filePath);
        /// <summary>
        /// Returns Files.Infos.File, not System.IO.FileInfo, because of the alias above.
        /// </summary>
        Task<FileInfo> GetFileInfoAsync(string filePath);
        Task<string> SaveLargFileAsync(string FilePath);
        bool IsSafeFile(string file);


        FileInfo GetFileInfo(string filePath);

        bool CreateDirectory(string directoryPath);

        bool DeleteDirectory(string directoryPath);

        bool IsDirectoryExist(string directoryPath);

        bool DeleteFile(string filePath);

        bool CopyFile(string sourcePath, string destPath);

        bool IsFileExists(string filePath);

        Stream GetStream(string filePath);

        StreamReader GetStreamReader(string filePath);

        string SaveFile(File file, long tenantId);
        /// <summary>
        /// The parameter order is reversed from SaveFileFromFormAsync and from SaveFile(File,
        /// long). A call with a File first binds to the other overload, while (tenantId, form)
        /// binds here.
        /// </summary>
        string SaveFile(long tenantId, object FormCollection);
        File GetBase64(string filePath);
       
    }
}
