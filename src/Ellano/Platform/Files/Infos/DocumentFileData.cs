/*
 * Reads document files with their content included. The query matches the one in DocumentFile and
 * adds only the filedata column as base64 text, so each row carries the file content that the
 * DocumentFile listing query leaves out.
 */
using System.Data.Common;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
namespace Ellano.Platform.Files.Infos {
	public class DocumentFileData:BaseInfo,IInfo {
        public long DocumentFileId { get; set; }
        public long DocumentId { get; set; }
        public string DocumentName { get; set; }
        public string DocumentFileName { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentTypeName { get; set; }
        public string DocumentFilePath { get; set; }
        public string DocumentFileImage { get; set; }
        public string DocumentGroup { get; set; }
        public string FileType { get; set; }
        /// <summary>
        /// Holds the content as base64 text produced by the query, so it must be decoded to get
        /// back the stored bytes.
        /// </summary>
        public string FileData { get; set; }
        public long RefId { get; set; }
        public string FileTitle { get; set; }
        public long FileProviderId { get; set; }
        public long SourceFileId { get; set; }
        public string TxtFilePath { get; set; }

        /// <summary>
        /// Names the same view as DocumentFile, while GetQuery builds its own joins over the base
        /// tables.
        /// </summary>
        public string __TableName { get { return "vw_ellanoforms_documentfilesinfo"; } }

        #region TableQueriesData
        public override Select GetQuery() {
            // encode(filedata,'base64') is the PostgreSQL function that turns the binary column
            // into base64 text. It is aliased back to filedata so that it fills FileData. For
            // example, the three bytes of abc come back as YWJj, and PostgreSQL inserts a line
            // break after every 76 output characters.
            var columns = new string[] { "ellanoforms_documentfiles.documentfileid", "ellanoforms_documentfiles.documentid", "ellanoforms_documents.documentname", "ellanoforms_documents.refid", "ellanoforms_documents.formpropertyid", "ellanoforms_documentfiles.documentfilename", "ellanoforms_documentfiles.documenttypeid", "ellanoforms_documenttypes.documenttypename", "ellanoforms_documentfiles.documentfilepath", "ellanoforms_documentfiles.versionguid", "ellanoforms_documenttypes.documentgroup", "ellanoforms_documentfiles.statusid", "ellanoforms_documentfiles.createddate", "ellanoforms_documentfiles.createdby", "ellanoforms_documentfiles.lastupdateddate", "ellanoforms_documentfiles.lastupdatedby", "ellanoforms_documentfiles.latid", "ellanoforms_documentfiles.lngid", "ellanoforms_documentfiles.sourceid", "ellanoforms_documentfiles.ownerid", "ellanoforms_documentfiles.remoteid", "ellanoforms_documentfiles.tenantid", "ellanoforms_documentfiles.filetype", "ellanoforms_documentfiles.sourcefileid", "ellanoforms_documentfiles.fileproviderid", "ellanoforms_documentfiles.txtfilepath", "encode(filedata,'base64') as filedata", "ellanoforms_documentfiles.filetitle" };
            // These are inner joins to the types and documents tables, as in DocumentFile, so
            // files lacking either row are excluded.
            var query = new Select("ellanoforms_documentfiles").Columns(columns)
                            .InnerJoin("ellanoforms_documenttypes", Exp.EqColumns("ellanoforms_documentfiles.documenttypeid", "ellanoforms_documenttypes.documenttypeid"))
                            .InnerJoin("ellanoforms_documents", Exp.EqColumns("ellanoforms_documentfiles.documentid", "ellanoforms_documents.documentid"));

            return query;
        }

        public SortList GetDefaultSort() {
            var sorts = new SortList();

            // Uses the same default order as DocumentFile, by ascending file id.
            sorts.Add(new Sort("documentfileid", Ellano.Data.Enums.SortOrder.Ascending));
            return sorts;
        }
        #endregion

        #region IProperty
        public enum Property {
            DocumentFileId,
            DocumentId,
            DocumentFileName,
            DocumentTypeId,
            VersionGuid,
            FileData,
            RefId,
            SourceFileId,
        }
        #endregion
    }
}
