/*
 * Describes a file, optionally inside a folder, as a BaseRequest. Content can travel as the
 * FileData or Data strings or as ByteData bytes. The class holds no logic, so nothing keeps these
 * forms in agreement, and each stays null until set.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Files.Requests
{
    public class File : BaseRequest
    {
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string FileData { get; set; }
        public string FilePath { get; set; }
        public long FileId { get; set; }
        public byte[] ByteData { get; set; }
        public string Data { get; set; }
        public long RefId { get; set; }
        public long RefInstalledAppId { get; set; }
        public bool isFolderFile { get; set; }
        public string FolderName { get; set; }
        public string FolderPath { get; set; }
        public long FolderId { get; set; }
        public string FileTitle { get; set; }
        public long Pk_Id { get; set; }
        public bool IsPortabilityProvider { get; set; }
    }
}
