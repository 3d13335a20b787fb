/*
 * Carries a file request's name, contents as text or bytes, path and id; each constructor fills
 * the name plus either FileData or ByteData, leaving the other null.
 */
namespace Ellano.Core.Helpers.Files.Requests
{
    public class File
    {
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string FileData { get; set; }
        public string FilePath { get; set; }
        public long FileId { get; set; }
        public byte[] ByteData { get; set; }
        public string Data { get; set; }

        public File() { }

        public File(string fileData, string FileName)
        {
            this.FileData = fileData;
            this.FileName = FileName;
        }
        public File(byte[] byteData, string FileName)
        {
            this.ByteData = byteData;
            this.FileName = FileName;
        }
    }
}
