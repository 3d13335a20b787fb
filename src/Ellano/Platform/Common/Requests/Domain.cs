/*
 * Carries a domain URL and its ids, together with a setting type and up to three setting values
 * for that domain.
 */
namespace Ellano.Platform.Common.Requests
{
    public class Domain : Ellano.Platform.Data.BaseRequest
    {
        public string DomainUrl { get; set; }
        public int DomainId { get; set; }
        public int TenantId { get; set; }
        public long DomainSettingType { get; set; }
        public string SettingTypeValue { get; set; }
        public string SettingTypeValue1{ get; set; }
        public string SettingTypeValue2 { get; set; }
    }
}
