/*
 * Describes a stored mail attachment: its fields, the table and primary key column it maps to, and
 * a default sort that lists the newest records first.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Infos
{
    public class Attachment : NBaseInfo, IInfo
    {
        #region Declarations

        public enum Property
        {
            MailAttachmentId,
            FileName,
            MailId,
            FilePath
        }
        public string MailAttachmentId { get; set; }

        public string FileName { get; set; }

        public string MailId { get; set; }

        public string FilePath { get; set; }

        public string FileType { get; set; }

        public string FileImage { get; set; }

        public bool IsInline { get; set; }

        #endregion
        public override string __TableName
        {
            get
            {
                return "GalmelioCommunications_MailAttachments";
            }
        }

        public override string __PkColumn
        {
            get
            {
                // Rows are matched on MailAttachmentId, which is a string here rather than a
                // number.
                return "MailAttachmentId";
            }
        }
        #region Public Methods    


        public SortList GetDefaultSort()
        {
            var sort = new SortList();
            // Descending order on CreatedDate puts the most recently created attachments first.
            sort.Add(new Sort("CreatedDate", Ellano.Data.Enums.SortOrder.Descending));
            return sort;
        }

        #endregion
    }
}
