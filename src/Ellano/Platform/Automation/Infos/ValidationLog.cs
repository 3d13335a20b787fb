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
    /// Data object for one row of ellano_validationlog, tied to an api log through ApiLogId.
    /// </summary>
    public class ValidationLog : BaseInfo, IInfo
    {

        /// <summary>
        /// ApiLogId is the only field listed here, so it is the only one callers can refer to
        /// through this enum.
        /// </summary>
        public enum Property
        {
            ApiLogId,

        }		// end enum Property

        public Int64 ValidationLogId { get; set; }

        public String ErrorMessage { get; set; }

        public String OldObject { get; set; }

        public String NewObject { get; set; }

        public Int64 ApiLogId { get; set; }


        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="ValidationLog"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="ValidationLog"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellano_validationlog";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="ValidationLog"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellano_validationlog");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="ValidationLog"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="ValidationLog"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Lowest id first, which is insertion order as long as new rows get larger ids.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("validationlogid", SortOrder.Ascending));
            return defaultSort;
        }
        #endregion

    }
}
