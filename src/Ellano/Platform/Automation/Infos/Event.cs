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
    /// Data object for one event definition row of ellanoautomation_events.
    /// </summary>
    public class Event : BaseInfo, IInfo
    {

        /// <summary>
        /// Property names that callers can use to refer to an event field; the enum spells
        /// DoctypeId while the property is named DocTypeId.
        /// </summary>
        public enum Property
        {
            EventId,
            EventName,
            SystemName,
            StatusId,
            StatusName,
			AppProviderId,
			EventTypeId,
			InstalledAppId,
			DoctypeId

        }		// end enum Property

        public Int64 EventId { get; set; }

        public String EventName { get; set; }

        public String EventColumnName { get; set; }

        public String SystemName { get; set; }

        public String IconName { get; set; }

        public string AutoUrl { get; set; }

        public string Items { get; set; }

        public int EventTypeId { get; set; }

        public Int64 InstalledAppId { get; set; }

        public Int64 DocTypeId { get; set; }



        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="Event"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="Event"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellanoautomation_events";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="Event"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellanoautomation_events");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="Event"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="Event"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Highest event id first.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("eventid", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
