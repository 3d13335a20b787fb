/*
 * Static string tables: ErrorCodes holds error code strings for token and permission failures, and
 * DefaultRoles holds the display names of the built-in roles. All fields are public static and
 * assignable, not constants.
 */
namespace Ellano.Platform.Tenants.Resources
{
  public class ErrorCodes
  {
    /// <summary>
    /// The constructor does nothing, and every member is static, so an instance carries no data.
    /// </summary>
    public ErrorCodes()
    {

    }
    public static string InvalidToken = "AA100101";
    public static string InvalidPermissions = "AA100101";
  }
  public static class DefaultRoles
  {
    /// <summary>
    /// SuperAdministrators maps to "Administrators" rather than its own field name, while Admin is
    /// a separate "Admin" role.
    /// </summary>
    public static string SuperAdministrators = "Administrators";
    public static string CustomerAdmin = "Customer Admin";
    public static string CustomerServiceExecutive = "Customer Service Executive";
    public static string CustomerServiceManager = "Customer Service Manager";
    public static string Admin = "Admin";
    public static string SalesExecutive = "Sales Executive";
    public static string SalesManager = "Sales Manager";
    public static string MarketingExecutive = "Marketing Executive";
    public static string MarketingManager = "Marketing Manager";
    public static string WarehouseExecutive = "Warehouse Executive ";
    public static string WarehouseManager = "Warehouse Manager";
    public static string AccountExecutive = "Account Executive";
    public static string AccountManager = "Account Manager";
    public static string HRExecutive = "HR Executive";
    public static string HRManager = "HR Manager";
    public static string SupportOnsite = "Support Onsite";
    public static string SupportOffsite = "Support Offsite";
  }
}
