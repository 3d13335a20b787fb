/*
 * Carries the profile, tenant, portal and report-filter details of one signed-in identity as plain
 * settable properties; the type has no behavior beyond NotificationCount.
 */
namespace Ellano.Platform.Membership.Infos
{
    public class DefaultIdentity
    {
        public long LoginId { get; set; }
        public string LoginName { get; set; }
        public string PortalName { get; set; }
        public long PortalId { get; set; }
        public long PortalGroupId { get; set; }
        public long DefaultPortalId { get; set; }
        public string EllanoId { get; set; }
        public string EmailAddress { get; set; }
        public long ContactId { get; set; }
        /// <summary>
        /// IsAdmin is a string, while IsEmployee and SecDataEnabled are longs, so flag checks must
        /// use the type each property actually has.
        /// </summary>
        public string IsAdmin { get; set; }
        public long IsEmployee { get; set; }
        public long SecDataEnabled { get; set; }
        public long TenantId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// TenanatName and TenantName are separate properties; setting one leaves the other
        /// unchanged.
        /// </summary>
        public string TenanatName { get; set; }
        public string PhoneNumber { get; set; }
        public string PhotoUrl { get; set; }
        public long LobId { get; set; }
        public string SingleLob { get; set; }
        public long DefaultLobId { get; set; }
        public long DefaultTenantId { get; set; }
        /// <summary>
        /// DateFormatName is a long, unlike the string DateFormat further down.
        /// </summary>
        public long DateFormatName { get; set; }
        public string TenantName { get; set; }
        public string TenantShortCode { get; set; }
        public string NewTenantName { get; set; }
        public string DesignationName { get; set; }
        public long BizOrgId { get; set; }
        public string AuthToken { get; set; }
        public string DateFormat { get; set; }
        public long AppType { get; set; }
        public string Designation { get; set; }
        public string CompanyName { get; set; }
        public string ReportFilterDate { get; set; }
        public string CompareFilterDate { get; set; }
        public string ReportFromDate { get; set; }
        public string ReportToDate { get; set; }
        public string CompareFromDate { get; set; }
        public string CompareToDate { get; set; }
        public string LogoUrl { get; set; }
        public long ParentTenantId { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// Read-only and always 0: there is no setter, so nothing assigned from outside can change
        /// it.
        /// </summary>
        public long NotificationCount
        {
            get { return 0; }
        }
    }
}
