/*
 * Names a setting type by id and name, with an Index value.
 */
using System;

namespace Ellano.Platform.Common.Requests
{
    public class SettingType : Ellano.Platform.Data.BaseRequest
    {
        public long SettingTypeId { get; set; }
        public string SettingTypeName { get; set; }
        public int Index { get; set; }
    }
}
