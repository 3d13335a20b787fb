using System;

using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    /// <summary>
    /// Data object for one row of ellanoautomation_eventgroups, which links an event group id to a
    /// rule id.
    /// </summary>
    public class EventGroup : BaseInfo, IInfo
    {

        public enum Property
        {
            EventGroupId,
            RuleId,

        }		// end enum Property

        public Int64 EventGroupId { get; set; }

        public Int64 RuleId { get; set; }



        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="EventGroup"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="EventGroup"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellanoautomation_eventgroups";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="EventGroup"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellanoautomation_eventgroups");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="EventGroup"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="EventGroup"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Highest group id first.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("eventgroupid", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
