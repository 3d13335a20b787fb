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
    /// Data object for one row of ellano_devicemodels, read without joins.
    /// </summary>
    [Serializable]
    public class DeviceModel : BaseInfo, IInfo
    {

        public enum Property
        {
            DeviceModelId,
            DeviceModelName,



        }		// end enum Property

        public Int64 DeviceModelId { get; set; }

        public String DeviceModelName { get; set; }

        /// <summary>
        /// The same brand column is what Device reads through its join as DeviceBrandName.
        /// </summary>
        public String DeviceBrandName { get; set; }




        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="DeviceModel"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="DeviceModel"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellano_devicemodels";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="DeviceModel"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellano_devicemodels");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="DeviceModel"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="DeviceModel"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Newest models come first; this sort relies on the table having a createddate column.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("createddate", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
