/*
 * Describes one file of a document as a BaseRequest. Paths, names and a version guid are kept as
 * strings, and the content itself as raw bytes.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Files.Requests
{
    public class DocumentFile : BaseRequest
    {
        public long DocumentFileId { get; set; }
        public long DocumentId { get; set; }
        public string DocumentFileName { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentFilePath { get; set; }
        public string VersionGuid { get; set; }
        public string DocumentFileImage { get; set; }
        public string TxtFilePath { get; set; }
        /// <summary>
        /// Null unless set; nothing in this class keeps it in step with DocumentFilePath or
        /// TxtFilePath.
        /// </summary>
        public byte[] FileData { get; set; }
        public string FileType { get; set; }
        public string FileTitle { get; set; }
        public long FileProviderId { get; set; }
        public long SourceFileId { get; set; }
    }
}
