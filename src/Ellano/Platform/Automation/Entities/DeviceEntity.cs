/*
 * Maps one Ellano_Devices row, which combines long ids for device type, browser, operating system
 * and device model with a flag that says whether the device is a mobile app.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    [Audit(false)]
    public class DeviceEntity:BaseEntity,IEntity<long>
    {
        public long __Id { get; set; }
        public long DeviceTypeId { get; set; }
        /// <summary>
        /// Same type as BrowserEntity.__Id, whose key column is also named BrowserId.
        /// </summary>
        public long BrowserId { get; set; }
        public long OsId { get; set; }
        public long DeviceModelId { get; set; }
        public bool IsMobileApp { get; set; }
        public string __PkColumn
        {
            get { return "DeviceId"; }
        }

        public string __TableName
        {
            get { return "Ellano_Devices"; }
        }

        public bool IsTransient()
        {
            throw new System.NotImplementedException();
        }
    }
}
