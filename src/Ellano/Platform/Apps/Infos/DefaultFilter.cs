/*
 * Record type for the ellanoanalytics_defaultfilters table. Its ids tie a row to an installed app,
 * a user and a filter, and Opt1 to Opt9 hold nine free string options. It also supplies the query,
 * the user-column list and the default sort used with the table.
 */
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Data.Attributes;
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Apps.Infos
{
    public class DefaultFilter : BaseInfo, IInfo
    {
        public long DefaultFilterId { get; set; }
        public long InstalledAppId { get; set; }
        public long UserId { get; set; }
        public long FilterId { get; set; }
        public string Opt1 { get; set; }
        public string Opt2 { get; set; }
        public string Opt3 { get; set; }
        public string Opt4 { get; set; }
        public string Opt5 { get; set; }
        public string Opt6 { get; set; }
        public string Opt7 { get; set; }
        public string Opt8 { get; set; }
        public string Opt9 { get; set; }

        /// <summary>
        /// This is the same literal as in GetQuery, so a change to the table name has to be made in
        /// both places.
        /// </summary>
        public string __TableName { get { return "ellanoanalytics_defaultfilters"; } }

        public override Select GetQuery()
        {
            return new Select("ellanoanalytics_defaultfilters").AllColumns();
        }

        public override List<UserColumn> GetUserColumns()
        {
            // Starts from the base class's column list and appends userid with IsEmployee set to
            // false, so this column is added on top of whatever the base supplies.
            List<UserColumn> cols = base.GetUserColumns();
            cols.Add(new UserColumn() { ColumnName = "userid", IsEmployee = false });
            return cols;
        }

        public SortList GetDefaultSort()
        {
            SortList data = new SortList();
            // The default order is a single key: FilterId, ascending.
            data.Add(new Sort("FilterId", SortOrder.Ascending));
            return data;
        }

        /// <summary>
        /// The names are listed as given; DefaultFilterId and Opt1 to Opt9 are not among them.
        /// </summary>
        public enum Property
        {
            InstalledAppId,
            UserId,
            FilterId,
            TenantId,
            CreatedBy,
            CreatedDate,
            CreatedByName,
            LastUpdatedBy,
            LastUpdateByName,
            LastUpdatedDate,
            StatusId,
            ModuleName,
            GroupName,
            StatusName,
            PageProviderUniqueId,
            PageProviderTypeId
        }
    }
}
