/*
 * Maps one Ellano_DeviceModels row that pairs a model name with a brand name. The long key's
 * column, DeviceModelId, is named only in __PkColumn, the same name as DeviceEntity's property.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    [Audit(false)]
    public class DeviceModelEntity:BaseEntity,IEntity<long>
    {
        public long __Id { get; set; }
        public string DeviceModelName { get; set; }
        public string DeviceBrandName { get; set; }
        public string __PkColumn
        {
            get { return "DeviceModelId"; }
        }

        public string __TableName
        {
            get { return "Ellano_DeviceModels"; }
        }

        public bool IsTransient()
        {
            throw new System.NotImplementedException();
        }
    }
}
