/*
 * Pairs a file name with a path, both set by the constructor and still writable afterwards.
 */
namespace Ellano.Platform.Apps.Providers
{
    public class File
    {
        public File(string FileName,string FilePath)
        {
            this.FileName = FileName;
            this.FilePath = FilePath;
        }

        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
