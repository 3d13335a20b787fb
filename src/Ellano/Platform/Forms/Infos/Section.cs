/*
 * Describes one form section row and how to read it. GetQuery selects from the sections table with
 * no column list, and GetDefaultSort orders the rows by rowindex ascending, so the lowest rowindex
 * comes first.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    public class Section : BaseInfo, IInfo
    {
        public long SectionId { get; set; }

        public long FormId { get; set; }

        public string SectionName { get; set; }

        public long SectionType { get; set; }

        public long RowIndex { get; set; }

        public bool EnableAutoCollapse { get; set; }

        public bool HideSection { get; set; }

        public bool HyperLinkSection { get; set; }

        public string ParentDivId { get; set; }

        /// <summary>
        /// Names only five of the properties; EnableAutoCollapse, HideSection, HyperLinkSection and
        /// ParentDivId have no entry here.
        /// </summary>
        public enum Property
        {
            SectionId,
            FormId,
            SectionName,
            SectionType,
            RowIndex
        }

        public string __TableName => "ellanoforms_sections";

        public override Select GetQuery()
        {
            return new Select(TableName.EllanoFormsSections);
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("rowindex", SortOrder.Ascending));
            return sort;
        }
    }
}
