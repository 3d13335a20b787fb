/*
 * Describes a tag category. GetQuery reads only five columns from the tag categories table, with
 * no join or filter, and GetDefaultSort orders categories by categoryname ascending, so they come
 * out in name order rather than id order.
 */
using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    public class TagCategory : BaseInfo, IInfo
    {
        public long TagId { get; set; }

        public string TagName { get; set; }

        public long TagCategoryId { get; set; }

        public long ParentTagCategoryId { get; set; }

        public string CategoryName { get; set; }

        public string UniqueKey { get; set; }

        public bool DisableGroups { get; set; }

        public int TagCount { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public bool HasTags { get; set; }

        public string ReportsTo { get; set; }

        /// <summary>
        /// Neither this list nor TagId, TagName, TagCount, HasTags, ReportsTo, Id, Name or
        /// ParentTagCategoryId has a matching column in GetQuery.
        /// </summary>
        public List<TagGroup> taggroups { get; set; }

        /// <summary>
        /// ParentTagCategoryId is listed here although GetQuery selects no parenttagcategoryid
        /// column.
        /// </summary>
        public enum Property
        {
            TagCategoryId, 
            CategoryName,
            UniqueKey,
            ParentTagCategoryId
        }

        public string __TableName => "vw_ellanocmn_tagcategoryinfo";

        public override Select GetQuery()
        {
            // statusid is selected although the class declares no property of that name.
            string[] columns =
            {
                TableName.EllanoTagCategories + ".tagcategoryid",
                TableName.EllanoTagCategories + ".categoryname",
                TableName.EllanoTagCategories + ".disablegroups",
                TableName.EllanoTagCategories + ".uniquekey",
                TableName.EllanoTagCategories + ".statusid"
            };
            Select query = new Select(TableName.EllanoTagCategories)
            .Columns(columns);
            return query;
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("categoryname", SortOrder.Ascending));
            return sort;
        }
    }
}
