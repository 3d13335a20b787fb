/*
 * Carries a file's content either as text or as bytes, with its name and optional metadata. Each
 * constructor sets only FileName and one content property. Whichever of FileData or ByteData is
 * not given stays null, as do the type, path and Data, and FileId stays 0.
 */
namespace Ellano.Core.Helpers.FileHelper.Object
{
    public class File
    {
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
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string FileData { get; set; }
        public string FilePath { get; set; }
        public long FileId { get; set; }
        public byte[] ByteData { get; set; }
        public string Data { get; set; }
    }
}
