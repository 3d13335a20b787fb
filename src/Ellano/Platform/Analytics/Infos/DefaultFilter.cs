/*
 * Stores a default filter setting for a report, a user and a filter, with nine option strings.
 * GetQuery reads the whole default filters table. GetUserColumns adds userid to the user columns
 * the base reports. GetDefaultSort orders by FilterId.
 */
namespace Ellano.Platform.Analytics.Infos
{
    using System.Collections.Generic;
    using Ellano.Data.Enums;
    using Ellano.Data.Sorting;
    using Ellano.Platform.Data;

    public class DefaultFilter : BaseInfo,IInfo
    {
        #region Get Properties

        public long DefaultFilterId { get; set; }
        public long InstalledAppId { get; set; }
        public long ReportId { get; set; }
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

        #endregion
        
        /// <summary>
        /// Keep this in step with the table name in GetQuery.
        /// </summary>
        public string __TableName => "ellanoanalytics_defaultfilters";

        public enum Property
        {
            DefaultFilterId,
            ReportId,
            UserId,
            FilterId
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanoanalytics_defaultfilters")
                .AllColumns();
        }
        
        /// <summary>
        /// Appends userid, flagged IsEmployee false, to the list returned by the base and returns
        /// that same list. If the base returned null, the Add call here would throw.
        /// </summary>
        public override List<UserColumn> GetUserColumns()
        {
            List<UserColumn> columns = base.GetUserColumns();
            columns.Add(new UserColumn() { ColumnName="userid", IsEmployee=false });
            return columns;
        }

		public SortList GetDefaultSort() 
        {
			var defaultSortInfo = new SortList();
			defaultSortInfo.Add(new Sort("FilterId", SortOrder.None));

            return defaultSortInfo;
		}
    }
}
