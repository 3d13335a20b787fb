/*
 * Maps a registered device in ellanocommon_userdevices. A row holds the device's unique id, name
 * and type, the EllanoId of its user, a token, an app id and a reference guid, plus default and
 * status flags and two auth tokens. The query returns the raw table, and rows sort by device name.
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
    public class UserDevice:BaseInfo,IInfo,ICommonInfo,ICommonBaseInfo
    {
        public enum Property
        {
            /// <summary>
            /// Property has no entry for UserName, authToken, IsDefault, DeviceStatusId, DeviceType
            /// or AppAuthToken. It lists StatusId and TenantId, which are not declared in this
            /// class.
            /// </summary>
            UserDeviceId, EllanoId, DeviceName,DeviceTypeId,Token,AppId,RefGuid, DeviceUniqueId,TenantId,StatusId
        }
        public long UserDeviceId
        {
            get;
            set;
        }
        public string DeviceUniqueId
        {
            get;
            set;
        }
        public string EllanoId
        {
            get;
            set;
        }
        public string DeviceName
        {
            get;
            set;
        }
        /// <summary>
        /// DeviceTypeId is an int here, while DeviceType.DeviceTypeId is a long. The DeviceType
        /// property further down is a string, not the DeviceType class.
        /// </summary>
        public int DeviceTypeId
        {
            get;
            set;
        }
        public string Token
        {
            get;
            set;
        }
        public string AppId
        {
            get;
            set;
        }
        public string RefGuid
        {
            get;
            set;
        }
        public string UserName
        {
            get;
            set;
        }
        public string authToken
        {
            get;
            set;
        }
        public bool IsDefault { get; set; }
        public int DeviceStatusId { get; set; }

        public string DeviceType { get; set; }

        public string AppAuthToken { get; set; }

        public string __TableName => "ellanocommon_userdevices";

        /// <summary>
        /// Reads every device row without filters, so callers must narrow it, for example by
        /// EllanoId.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_userdevices");
        }
        public SortList GetDefaultSort(){
            var sl=new SortList();
            sl.Add(new Sort("DeviceName", SortOrder.Ascending));
            return sl;
        }
    }
}
