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
    /// Data object for one action definition row of ellanoautomation_actions.
    /// </summary>
    public class Action : BaseInfo, IInfo
    {

        public enum Property
        {
            ActionId,
            ActionName,
            SystemName,
            AssemblyName,

        }		// end enum Property

        public Int64 ActionId { get; set; }

        public String ActionName { get; set; }

        public String SystemName { get; set; }

        /// <summary>
        /// Stored as plain text; the type does not check this value.
        /// </summary>
        public String AssemblyName { get; set; }

        public String JsUrl { get; set; }

        public String JsVariableName { get; set; }



        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="Action"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="Action"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellanoautomation_actions";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="Action"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellanoautomation_actions");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="Action"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="Action"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Lowest id first.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("actionid", SortOrder.Ascending));
            return defaultSort;
        }
        #endregion

    }
}
