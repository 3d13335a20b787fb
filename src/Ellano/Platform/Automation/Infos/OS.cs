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
    /// Data object for one operating system row of ellano_os; Device reads its osname through a
    /// join on osid.
    /// </summary>
    [Serializable]
    public class OS : BaseInfo, IInfo
    {

        public enum Property
        {
            OsId,
            OsName,

        }		// end enum Property

        public Int64 OsId { get; set; }

        public String OsName { get; set; }

        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="OS"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="OS"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellano_os";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="OS"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellano_os");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="OS"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="OS"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Newest entries come first; this sort relies on the table having a createddate
            // column.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("createddate", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
