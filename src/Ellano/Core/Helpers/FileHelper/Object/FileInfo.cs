/*
 * Describes a file's location, content and existence. It is a plain property bag, unrelated to
 * System.IO.FileInfo, and both flags start false until they are set.
 */
namespace Ellano.Core.Helpers.FileHelper.Object
{
    public class FileInfo
    {
        public string FileName { get; set; }
        public string FullName { get; set; }
        public string FileType { get; set; }
        public string FileData { get; set; }
        public string FilePath { get; set; }
        public byte[] ByteData { get; set; }
        public bool Exists { get; set; }
        public bool DirectoryExist { get; set; }
        public string DirectoryName { get; set; }
    }
}
