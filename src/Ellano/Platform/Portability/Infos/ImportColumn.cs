/*
 * Info row that maps one source column of an import to a form property, with the query that reads
 * it. GetQuery left-joins a chain of tables: the import column to its form on formid, then to its
 * form property on formpropertyid, the form property to its document property, and the document
 * property to its document type. Names and type ids from each level of that chain end up on the
 * same row. GetDefaultSort orders by ImportColumnId ascending.
 */
using System.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Sql = Ellano.Data.Sql;

namespace Ellano.Platform.Portability.Infos
{
    public class ImportColumn : BaseInfo, IInfo
    {

        public enum Property
        {
            ImportColumnId,
            ColumnName,
            FormPropertyId,
            FormId,
            PortabilityProviderId,
            FormUniqueId
        }
        public long ImportColumnId { get; set; }
        public string ColumnName { get; set; }
        public long FormPropertyId { get; set; }
        public long FormId { get; set; }
        public string UniqueId { get; set; }
        public long PortabilityProviderId { get; set; }
        public long DocPropertyId { get; set; }
        public string DocPropertyName { get; set; }
        public string FormPropertyName { get; set; }
        public long DocTypeId { get; set; }
        public string DocTypeName { get; set; }
        public string FormUniqueId { get; set; }
        public string FormName { get; set; }

        /// <summary>
        /// CustomJson, DefaultValue and IsDefault are read straight from the import-column table,
        /// not from a join.
        /// </summary>
        public string CustomJson { get; set; }
        public string DefaultValue { get; set; }
        public bool IsDefault { get; set; }

        public long DataTypeId { get; set; }

        public string __TableName => "info_ellanoportable_importcolumns";
        public override Sql.Select GetQuery()
        {

            // The three COALESCE columns turn a missed join into 0 instead of null. For example,
            // when formpropertyid matches no form property, DataTypeId, DocTypeId and
            // DocPropertyId all come back 0, while name columns such as docpropertyname and
            // doctypename stay null.
            string[] columns = new string[] { "ellanoportable_importcolumns.importcolumnid", "ellanoportable_importcolumns.portabilityproviderid", "ellanoportable_importcolumns.columnname", "ellanoportable_importcolumns.formid", "ellanoportable_importcolumns.formpropertyid", "ellanoportable_importcolumns.uniqueid", "ellanoportable_importcolumns.statusid", "ellanoportable_importcolumns.versionguid", "ellanoportable_importcolumns.createddate", "ellanoportable_importcolumns.createdby", "ellanoportable_importcolumns.lastupdateddate", "ellanoportable_importcolumns.lastupdatedby", "ellanoportable_importcolumns.latid", "ellanoportable_importcolumns.lngid", "ellanoportable_importcolumns.sourceid", "ellanoportable_importcolumns.ownerid", "ellanoportable_importcolumns.remoteid", "ellanoportable_importcolumns.tenantid", "ellanoportable_importcolumns.ipaddress", "ellanoportable_importcolumns.deviceid", "ellanoportable_importcolumns.installedappid", "ellanoportable_importcolumns.remoteid", "ellanoforms_formproperties.formpropertyname", "ellanoforms_docproperties.docpropertyname", "ellanoforms_doctypes.doctypename", "ellanoforms_forms.formuniqueid", "ellanoforms_forms.formname", "ellanoportable_importcolumns.isdefault", "ellanoportable_importcolumns.defaultvalue", "ellanoportable_importcolumns.customjson", "COALESCE(ellanoforms_docproperties.datatypeid, 0::bigint) AS datatypeid", "COALESCE(ellanoforms_docproperties.doctypeid, 0::bigint) AS doctypeid", "COALESCE(ellanoforms_formproperties.docpropertyid, 0::bigint) AS docpropertyid" };

            // The join order matters: the docproperties join reads
            // ellanoforms_formproperties.docpropertyid and the doctypes join reads
            // ellanoforms_docproperties.doctypeid, so each join needs the table joined before it.
            return new Sql.Select("ellanoportable_importcolumns")
                .Columns(columns)
                .LeftOuterJoin("ellanoforms_forms", Exp.EqColumns("ellanoportable_importcolumns.formid","ellanoforms_forms.formid"))
                .LeftOuterJoin("ellanoforms_formproperties", Exp.EqColumns("ellanoportable_importcolumns.formpropertyid", "ellanoforms_formproperties.formpropertyid"))
                .LeftOuterJoin("ellanoforms_docproperties", Exp.EqColumns("ellanoforms_formproperties.docpropertyid", "ellanoforms_docproperties.docpropertyid"))
                .LeftOuterJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoforms_docproperties.doctypeid", "ellanoforms_doctypes.doctypeid"))
                ;
        }

        public SortList GetDefaultSort()
        {
            SortList funcSort = new SortList();
            funcSort.Add(new Sort("ImportColumnId", SortOrder.Ascending));
            return funcSort;
        }

    }
}
