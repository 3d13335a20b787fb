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
    /// Data object for one device row from ellano_devices, plus the names of the device's model,
    /// browser and operating system.
    /// </summary>
    [Serializable]
    public class Device : BaseInfo, IInfo
    {

        /// <summary>
        /// Property names that callers can use to refer to a device field; BrowserId, OsId,
        /// DeviceModelId and DeviceBrandName have no entry here.
        /// </summary>
        public enum Property
        {
            DeviceId,
            DeviceTypeId,
            OsName,
            BrowserName,
            DeviceModelName,
            IsMobileApp,

        }		// end enum Property

        public Int64 DeviceId { get; set; }

        public Int64 DeviceTypeId { get; set; }

        public Int64 BrowserId { get; set; }

        public Int64 OsId { get; set; }

        public Int64 DeviceModelId { get; set; }

        /// <summary>
        /// Comes from the joined ellano_browsers row; it stays empty when the device's browserid
        /// has no match, because that join is a left outer join.
        /// </summary>
        public String BrowserName { get; set; }

        public String DeviceModelName { get; set; }

        public String DeviceBrandName { get; set; }

        public String OsName { get; set; }


        public Boolean IsMobileApp { get; set; }

        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="Device"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="Device"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "vw_Ellano_Devices";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="Device"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {
            // Every column is qualified with its table because the joined tables share id column
            // names such as devicemodelid, browserid and osid.
            string[] cols = new string[] {
				"ellano_devices.deviceid",
				"ellano_devices.devicetypeid",
                "ellano_devices.devicemodelid",
                "ellano_devices.browserid",
                "ellano_devices.osid",
				"ellano_devices.statusid",
				"ellano_devices.versionguid",
				"ellano_devices.createddate",
				"ellano_devices.createdby",
                "ellano_devices.lastupdatedby",
				"ellano_devices.latid",
				"ellano_devices.sourceid",
				"ellano_devices.lngid",
				"ellano_devices.remoteid",
				"ellano_devices.tenantid",
				"ellano_devices.ownerid",
				"ellano_devices.lastupdateddate",
				"ellano_devices.ipaddress",
                "ellano_devices.ismobileapp",
                "ellano_devicemodels.devicemodelname",
                "ellano_devicemodels.devicebrandname",
                "ellano_browsers.browsername",
                "ellano_os.osname"
            };
            // Left outer joins keep a device even when its model, browser or OS id has no matching
            // row; the joined name columns are then null and the device is still returned.
            return new Select("ellano_devices")

                .Columns(cols)

                .LeftOuterJoin("ellano_devicemodels", Exp.EqColumns("ellano_devices.devicemodelid", "ellano_devicemodels.devicemodelid"))
                 .LeftOuterJoin("ellano_browsers", Exp.EqColumns("ellano_devices.browserid", "ellano_browsers.browserid"))
                  .LeftOuterJoin("ellano_os", Exp.EqColumns("ellano_devices.osid", "ellano_os.osid"))
;
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="Device"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="Device"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Newest devices come first, ordered by the createddate column of ellano_devices.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("createddate", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
