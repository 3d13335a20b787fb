/*
 * Carries one setting for a domain: its own id, the domain and setting type it belongs to, and
 * three value slots.
 */
namespace Ellano.Platform.Common.Requests
{
    public class DomainSettings : Ellano.Platform.Data.BaseRequest
    {
        public long DomainSettingId { get; set; }
        public long DomainId { get; set; }
        public long SettingTypeId { get; set; }
        public string SettingValue { get; set; }
        public string SettingValue1 { get; set; }
        public string SettingValue2 { get; set; }
    }
}
