/*
 * Describes a document as a BaseRequest with ids, name and description. DocFiles holds its
 * DocumentFile entries and stays null until a caller assigns a list.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Files.Requests
{
    public class Document : BaseRequest
    {
        public long DocumentId { get; set; }
        public string DocumentName { get; set; }
        public string Description { get; set; }
        public long RefId { get; set; }
        public long FormPropertyId { get; set; }
        public List<DocumentFile> DocFiles { get; set; }
        public long FileProviderId { get; set; }
    }
}
