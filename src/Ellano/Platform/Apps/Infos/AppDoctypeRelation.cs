/*
 * Describes how a document property of one doctype relates to a property of a parent doctype,
 * within an app doctype. GetQuery reads ellano_appdoctyperelations under the alias adr. It joins
 * the doctypes and docproperties tables several times under different aliases to turn each ID into
 * a name. GetDefaultSort orders rows by indexnumber, lowest first. Here __TableName is the same
 * base table that GetQuery reads.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
namespace Ellano.Platform.Apps.Infos
{
    public class AppDoctypeRelation : BaseInfo, IInfo
    {
        public long AppDoctypeRelationId { get; set; }
        public long DocTypeId { get; set; }
        public string DocTypeName { get; set; }
        public long ParentDocTypeId { get; set; }
        public string ParentDocTypeName { get; set; }
        public long AppDocTypeId { get; set; }
        public long DocPropertyId { get; set; }
        public string DocPropertyName { get; set; }
        public long ParentDocPropertyId { get; set; }
        public string ParentDocPropertyName { get; set; }
        public string PrimaryKeyColumn { get; set; }
        /// <summary>
        /// IndexNumber maps to the indexnumber column that GetDefaultSort orders by.
        /// </summary>
        public long IndexNumber { get; set; }
        public long ParentRelationDoctTypeId { get; set; }
        public string ParentRelationDoctTypeName { get; set; }
        public enum Property
        {
            AppDoctypeRelationId,
            AppDocTypeId,
            InstalledAppId,
            Doctypeid,
            index,
            DocTypeName,
            IsDefault
        }
        public string __TableName
        {
            get { return "ellano_appdoctyperelations"; }
        }
        public override Select GetQuery()
        {
            // Each joined name gets an alias, for example pdt.doctypename as parentdoctypename.
            // Three copies of the doctypes table each have a doctypename column, so without
            // aliases the result would hold several columns with the same name.
            string[] selectQuery =
            {
                "adr.appdoctyperelationid",
                "adr.appdoctypeid",
                "adr.doctypeid",
                "dt.doctypename as doctypename",
                "adr.docpropertyid",
                "dp.docpropertyname as docpropertyname",
                "adr.parentdoctypeid",
                "pdt.doctypename as parentdoctypename",
                "adr.parentdocpropertyid",
                "pdp.docpropertyname as parentdocpropertyname",
                "adr.indexnumber",
                "adr.primarykeycolumn",
                "adr.parentrelationdocttypeid",
                "prdt.doctypename as parentrelationdocttypename",
                "adr.tenantid" ,
                "adr.versionguid"
            };
            // ellanoforms_doctypes is joined three times, as dt, pdt and prdt, and
            // ellanoforms_docproperties twice, as dp and pdp. All five joins are inner, so a
            // relation row comes back only when its doctype, property, parent doctype, parent
            // property and parent-relation doctype all have matching rows.
            return new Select("ellano_appdoctyperelations adr").Columns(selectQuery).InnerJoin("ellanoforms_doctypes dt", Exp.EqColumns("dt.doctypeid", "adr.doctypeid")).InnerJoin("ellanoforms_docproperties dp", Exp.EqColumns("adr.docpropertyid", "dp.docpropertyid")).InnerJoin("ellanoforms_doctypes pdt", Exp.EqColumns("pdt.doctypeid", "adr.parentdoctypeid")).InnerJoin("ellanoforms_docproperties pdp", Exp.EqColumns("adr.parentdocpropertyid", "pdp.docpropertyid")).InnerJoin("ellanoforms_doctypes prdt", Exp.EqColumns("adr.parentrelationdocttypeid", "prdt.doctypeid"));
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("indexnumber", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
