/*
 * A lookup of device types, each with an id and a name. It is read whole from
 * ellanocommon_devicetypes and ordered by name by default.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    [Serializable]
    public class DeviceType : BaseInfo, IInfo, ICommonBaseInfo
    {

        public enum Property
        {
            DeviceTypeId,
            DeviceTypeName
     
        }
        public long DeviceTypeId
        {
            set;
            get;
        }
        public string DeviceTypeName
        {
            set;
            get;
        }

      
        public string __TableName => "ellanocommon_devicetypes";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_devicetypes");
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            // Ordering is by name, not by id, so a type with a higher id can still appear first.
            sl.Add(new Sort("DeviceTypeName", SortOrder.Ascending));
            return sl;
        }
    }
}
