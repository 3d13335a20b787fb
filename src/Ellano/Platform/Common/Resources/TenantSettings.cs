/*
 * Holds the key strings naming two tenant settings, the Android sender id and the Android FCM
 * server key.
 */
using Ellano.Data.Attribute;
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Common.Resources
{
    public static class TenantSettings
    {        
        public static string AndroidSenderId = "Ellano_Reminder_AndroidSenderId";
        public static string AndroidFCMServerKey = "Ellano_Reminder_AndroidFCMServerKey";
    }
}
