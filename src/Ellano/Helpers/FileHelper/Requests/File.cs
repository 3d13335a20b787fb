/*
 * Extends BaseRequest with a file's name, type, path and numeric id, plus its content as text,
 * bytes or a further data string.
 */
namespace Ellano.Helpers.FileHelper.Requests
{
    using Ellano.Platform.Data;

    public class File : BaseRequest
    {
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string FileData { get; set; }
        public string FilePath { get; set; }
        public long FileId { get; set; }

        public byte[] ByteData { get; set; }
        public string Data { get; set; }
    }
}
