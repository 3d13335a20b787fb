/*
 * Holds one cascading link for an autocomplete control: the report and its text and value columns
 * that feed it, the target it applies to, and the parent form or doc property whose choice it
 * follows. GetQuery reads ellanoforms_cascadingautocomplete alone with no joins, and
 * GetDefaultSort orders rows by cascadingid ascending, lowest id first.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Infos
{
    public class CascadingAutocomplete : BaseInfo, IInfo
    {
        public long CascadingId { get; set; }
        public long ControlId { get; set; }
        public long DocPropertyId { get; set; }
        public long FormPropertyId { get; set; }
        public long FormId { get; set; }
        public long ReportId { get; set; }
        public string ReportName { get; set; }
        public long ReportColumnTextId { get; set; }
        public string ReportColumnText { get; set; }
        public long ReportColumnValueId { get; set; }
        public string ReportColumnValue { get; set; }
        public long ApplyForId { get; set; }
        public string ApplyFor { get; set; }
        public long ParentFormPropertyId { get; set; }
        public long ParentDocPropertyId { get; set; }

        /// <summary>
        /// Unlike most of the Infos here, this name is the same table that GetQuery reads.
        /// </summary>
        public string __TableName => "ellanoforms_cascadingautocomplete";

        public override Select GetQuery()
        {
            return new Select("ellanoforms_cascadingautocomplete");
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("cascadingid", SortOrder.Asc));
            return sort;
        }
        public enum Property
        {
            CascadingId,
            ControlId,
            DocPropertyId,
            FormPropertyId,
            FormId,
            ReportId,
            ReportColumnText,
            ReportColumnValue,
            ParentFormPropertyId
        }
    }
}
