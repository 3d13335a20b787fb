/*
 * Carries a file's name, type, text and bytes, and turns a path into a string through a handler on
 * a static event that all instances share.
 */
namespace Ellano.Helpers.FileHelper.Infos
{
    using System.IO;

    public class File
    {
        public delegate string OnFileCreatedHandler(string filePath);

        public static event OnFileCreatedHandler OnFileCreated;

        public string FileName { get; set; }
        public string FileType { get; set; }
        public string FileData { get; set; }
        public byte[] ByteData { get; set; }

        public static string GetFileJson(string filePath)
        {
            string output = string.Empty;
            // With no subscriber the result stays empty; with several subscribers, only the last
            // one's return value is kept.
            if (OnFileCreated != null)
            {
                output = OnFileCreated.Invoke(filePath);
            }

            return output;
        }
    }
}
