/*
 * Key strings naming two Android reminder settings, one for a sender id and one for an FCM server
 * key.
 */
namespace Ellano.Platform.Tenants.Resources
{
  public static class TenantSettings
  {
    public static string AndroidSenderId = "Ellano_Reminder_AndroidSenderId";
    public static string AndroidFCMServerKey = "Ellano_Reminder_AndroidFCMServerKey";
  }
}
