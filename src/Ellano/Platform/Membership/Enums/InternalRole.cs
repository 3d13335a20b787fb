/*
 * Numbers the internal roles from None at 0 to GuestRole at 30 without gaps or repeats, so each
 * value maps to one name.
 */
namespace Ellano.Platform.Membership.Enums
{
    public enum InternalRole
    {
        /// <summary>
        /// Being zero, None is what an unset InternalRole field or default(InternalRole) holds.
        /// </summary>
        None = 0,
        CEO = 1,
        Accounts_Manager = 2,
        Accounts_Executive = 3,
        Customer_Service_Manager = 4,
        Customer_Service_Executive = 5,
        Sales_Executive = 6,
        Sales_Manager = 7,
        Procurement_Manager = 8,
        Warehouse_Manager = 9,
        Warehouse_Executive = 10,
        Operations_Manager = 11,
        Bussiness_Head = 12,
        HR_Executive = 13,
        HR_Manager = 14,
        Super_Administrators = 15,
        Tenant_Admin = 16,
        Operations_Executive = 17,
        Marketing_Manager = 18,
        Marketing_Executive = 19,
        General_Manager = 20,
        Customer_Admin = 21,
        Promoter = 22,
        Procurement_Executive = 23,
        Vendor_Admin = 24,
        Support_Executive_OnSite=25,
        Support_Executive_OffSite=26,
        Support_Manager=27,
        No_Match=28,
        Admin=29,
        GuestRole=30


    }
}
