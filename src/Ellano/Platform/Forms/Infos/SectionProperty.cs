/*
 * Describes one section property together with the name of the section it belongs to. GetQuery
 * starts from the sections table and right-outer-joins the section properties on sectionid. It
 * selects property columns plus the section name, and GetDefaultSort orders the result by rowindex
 * ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Forms.Infos
{
    public class SectionProperty : BaseInfo, IInfo
    {
        public long SectionPropertyId { get; set; }

        public long SectionId { get; set; }

        public string SectionPropertyName { get; set; }

        public string GroupName { get; set; }

        public int SectionType { get; set; }

        public string SectionTypeName { get; set; }

        public int Width { get; set; }

        public int RowIndex { get; set; }

        public string SectionName { get; set; }

        public long FormId { get; set; }

        public int SectionPropertyStatusId { get; set; }

        public enum Property
        {
            SectionPropertyId,
            SectionId,
            SectionPropertyName,
            SectionType,
            FormId,
            SectionPropertyStatusId
        }

        public string __TableName => "vw_ellanoforms_sectionpropertiesinfo";

        public override Select GetQuery()
        {
            // Every column is prefixed with its table because both tables carry sectionid, as the
            // join condition shows, so an unqualified name could be ambiguous. Only sectionname is
            // taken from the sections table; rowindex, sectiontype, formid and the rest come from
            // the properties table.
            string[] columns =
            {
                TableName.EllanoFormsSectionProperties + ".sectionid",
                TableName.EllanoFormsSectionProperties + ".sectionpropertyname",
                TableName.EllanoFormsSections + ".sectionname",
                TableName.EllanoFormsSectionProperties + ".groupname",
                TableName.EllanoFormsSectionProperties + ".width",
                TableName.EllanoFormsSectionProperties + ".tenantid",
                TableName.EllanoFormsSectionProperties + ".sectiontype",
                TableName.EllanoFormsSectionProperties + ".rowindex",
                TableName.EllanoFormsSectionProperties + ".sectionpropertyid",
                TableName.EllanoFormsSectionProperties + ".formid",
                TableName.EllanoFormsSectionProperties + ".sectionpropertystatusid"
            };
            // The right outer join keeps every section property row even when no section matches
            // its sectionid, and sectionname is then null. For example, a property with sectionid
            // 7 and no section 7 still appears, with a null section name.
            Select query = new Select(TableName.EllanoFormsSections)
            .Columns(columns)
            .RightOuterJoin(TableName.EllanoFormsSectionProperties, Exp.EqColumns(TableName.EllanoFormsSections + ".sectionid", TableName.EllanoFormsSectionProperties + ".sectionid"));
            return query;
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("rowindex", SortOrder.Ascending));
            return sort;
        }
    }
}
