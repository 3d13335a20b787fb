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
    /// Data object for the template text of one event in one culture, keyed by EventId and
    /// CultureId.
    /// </summary>
    public class EventNote : BaseInfo, IInfo
    {

        public enum Property
        {
            EventNoteId,
            EventId,
            CultureId,


        }		// end enum Property

        public Int64 EventNoteId { get; set; }

        public Int64 EventId { get; set; }

        public Int64 CultureId { get; set; }

        public string TemplateText { get; set; }



        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="EventNote"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="EventNote"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellanoautomation_eventnotes";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="EventNote"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // This returns null instead of a Select, so any caller that builds a query from this
            // object gets null back.
            return null;
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="EventNote"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="EventNote"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Most recently updated notes come first.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("lastupdateddate", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
