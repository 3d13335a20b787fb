/*
 * Carries an attachment in a request, with the same fields as the stored attachment info,
 * including its string id and its inline flag.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Requests
{
    public class Attachment : BaseRequest, IRequest
    {
        #region Public Properties
        public string MailAttachmentId { get; set; }

        public string FileName { get; set; }

        public string MailId { get; set; }

        public string FilePath { get; set; }

        public string FileType { get; set; }

        public string FileImage { get; set; }

        public bool IsInline { get; set; }

        #endregion
    }
}
