/*
 * Describes a file's name, type, path, contents and existence flags, and exposes a static
 * OnFileCreated event through which GetFileJson obtains a string for a given path from whatever
 * handler is attached.
 */
namespace Ellano.Core.Helpers.Files.Infos
{
    public class File
    {

        public string FileName { get; set; }
        public string FileType { get; set; }
        public string FullName { get; set; }
        public string FileData { get; set; }
        public byte[] ByteData { get; set; }
        public bool Exists { get; set; } = false;
        public string FilePath { get; set; }
        public bool DirectoryExist { get; set; } = false;
        public string DirectoryName { get; set; }
        public delegate string OnFileCreatedHandler(string filePath);
        public static event OnFileCreatedHandler OnFileCreated;

        public static string GetFileJson(string filePath)
        {
            string result = string.Empty;
            // With no handler attached the result stays empty; with several, delegate invocation
            // returns the value of the last handler.
            if (OnFileCreated != null)
            {
                result = OnFileCreated(filePath);
            }

            return result;
        }
    }
}
