/*
 * Exposes named settings as static string properties, each reading one key path from
 * ConfigurationRegistry.Configuration on every access, so later changes to that configuration show
 * up. Nested classes fix a section name and join it to a key with Combine, giving paths such as
 * "AppSettings:AppCode"; top-level properties read a bare key. Every read uses Configuration
 * directly, so ConfigurationRegistry.Config must have run first or the access throws
 * NullReferenceException. Missing and empty values both come back as null.
 */
using System;

namespace Ellano.Configurations
{
    internal static class Settings
    {
        #region Appconfigs
        /// <summary>
        /// These are top-level keys with no section; for example, "appurl" is read from the
        /// configuration root.
        /// </summary>
        public static string AppURL { get { return Settings.GetSetting("appurl"); } }
        public static string CurrentURL { get { return Settings.GetSetting("currenturl"); } }
        public static string NotificationHubURL { get { return Settings.GetSetting("notificationhuburl"); } }
        public static string HubName { get { return Settings.GetSetting("hubname"); } }

        public static string AppVersion { get { return Settings.GetSetting("AppVersion"); } }


        #endregion

        /// <summary>
        /// Passing null as the section makes Combine return the bare name.
        /// </summary>
        private static string GetSetting(string settingName)
        {
            return _GetSettingValue<string>(Combine(null, settingName));
        }

        private static string GetSetting(string sectionName, string settingName)
        {
            return _GetSettingValue<string>(Combine(sectionName, settingName));
        }

        /// <summary>
        /// A null or empty section returns settingName unchanged; otherwise the two are joined with
        /// a colon, the configuration path separator, so ("AppSettings", "RootPath") gives
        /// "AppSettings:RootPath". Neither part is trimmed or checked for colons of its own.
        /// </summary>
        private static string Combine(string sectionName, string settingName)
        {
            if (string.IsNullOrEmpty(sectionName))
                return settingName;
            else
                return string.Format("{0}:{1}", sectionName, settingName);
        }

        private static string _GetSettingValue(string settingName)
        {
            return ConfigurationRegistry.Configuration[settingName];
        }

        /// <summary>
        /// A missing key and an empty value are treated alike and return default(T), which is null
        /// for string. Otherwise Convert.ChangeType converts the text. For T = string the text
        /// comes back unchanged; text that cannot be converted to T makes ChangeType throw.
        /// </summary>
        private static T _GetSettingValue<T>(string settingName)
        {
            string value = ConfigurationRegistry.Configuration[settingName];
            if (!string.IsNullOrEmpty(value))
                return (T)Convert.ChangeType(value, typeof(T));
            else
                return default(T);
        }

        #region Registration section

        /// <summary>
        /// Keys live under FacebookAppSettings; for example, AppSecret reads
        /// "FacebookAppSettings:AppSecret". Properties holds the key names, and its fields are
        /// static but not readonly, so assigning one changes the key that every later read uses.
        /// </summary>
        public static class FacebookAppSettings
        {
            readonly static string _section = "FacebookAppSettings";

            static class Properties
            {
                public static string AppId = "AppId";
                public static string AppSecret = "AppSecret";
                public static string VerifyToken = "VerifyToken";
            }
            private static string _getSetting(string settingName)
            {
                return GetSetting(_section, settingName);
            }
            public static string AppId { get { return _getSetting(Properties.AppId); } }
            public static string AppSecret { get { return _getSetting(Properties.AppSecret); } }

            public static string VerifyToken { get { return _getSetting(Properties.VerifyToken); } }

        }

        public static class ConnectionStrings
        {
            readonly static string _section = "ConnectionStrings";
            private static string _getSetting(string settingName)
            {
                return GetSetting(_section, settingName);
            }

            /// <summary>
            /// Reads "ConnectionStrings:common", the same path that
            /// ConfigurationRegistry.GetConnectionString("common") reads.
            /// </summary>
            public static string CommonRdb { get { return _getSetting("common"); } }
            public static string CommonNsDb { get { return _getSetting("common_nsdb"); } }
            public static string NsDbRemoteConstr { get { return _getSetting("nsdb_remoteconnection"); } }
        }


        /// <summary>
        /// AppCode here reads the same "AppSettings:AppCode" key as
        /// ConfigurationRegistry.GetAppCode.
        /// </summary>
        public static class AppSettings
        {
            readonly static string _section = "AppSettings";
            static class Properties
            {
                public static string AppCode = "AppCode";
                public static string DefaultMailSetting = "DefaultMailSetting";
                public static string DefaultSmsSetting = "DefaultSmsSetting";
                public static string RegistrationMessage = "RegistrationMessage";
                public static string RootPath = "RootPath";
            }
            private static string _getSetting(string settingName)
            {
                return GetSetting(_section, settingName);
            }
            public static string AppCode { get { return _getSetting(Properties.AppCode); } }
            public static string DefaultMailSetting { get { return _getSetting(Properties.DefaultMailSetting); } }
            public static string DefaultSmsSetting { get { return _getSetting(Properties.DefaultSmsSetting); } }
            /// <summary>
            /// Reads "AppSettings:RegistrationMessage", a different key from the template of the
            /// same name under DefaultTemplates.
            /// </summary>
            public static string RegistrationMessage { get { return _getSetting(Properties.RegistrationMessage); } }


            public static string RootPath { get { return _getSetting(Properties.RootPath); } }
        }


        #endregion

        #region Notification configuration

        /// <summary>
        /// Every value comes back as a raw string, so callers must parse Port as a number and
        /// EnableSSL or DefaultCredentials as flags themselves. A missing value is null.
        /// </summary>
        public static class DefaultEmailSettings
        {
            readonly static string _section = "DefaultEmailSettings";

            static class Properties
            {
                public static string Setting = "setting";
                public static string SMTPclient = "smtpclient";
                public static string Port = "port";
                public static string EnableSSL = "enablessl";
                public static string DefaultCredentials = "defaultcredentials";
            }
            private static string _getSetting(string settingName)
            {
                return GetSetting(_section, settingName);
            }
            public static string Setting { get { return _getSetting(Properties.Setting); } }
            public static string SMTPclient { get { return _getSetting(Properties.SMTPclient); } }
            public static string Port { get { return _getSetting(Properties.Port); } }
            public static string EnableSSL { get { return _getSetting(Properties.EnableSSL); } }
            public static string DefaultCredentials { get { return _getSetting(Properties.DefaultCredentials); } }
        }

        /// <summary>
        /// Reads "AndroidSettings:AppId" and "AndroidSettings:AppAuthToken".
        /// </summary>
        public static class AndroidSettings
        {
            readonly static string _section = "AndroidSettings";

            static class Properties
            {
                public static string AppId = "AppId";
                public static string AppAuthToken = "AppAuthToken";
            }
            private static string _getSetting(string settingName)
            {
                return GetSetting(_section, settingName);
            }
            public static string AppId { get { return _getSetting(Properties.AppId); } }
            public static string AppAuthToken { get { return _getSetting(Properties.AppAuthToken); } }
        }

        /// <summary>
        /// Templates sit two levels deep: DefaultTemplates, then Email or Sms, then the template
        /// name.
        /// </summary>
        public static class DefaultTemplates
        {
            readonly static string _section = "DefaultTemplates";

            private static string _getSetting(string settingName)
            {
                return GetSetting(_section, settingName);
            }

            public static class Email
            {
                readonly static string _section = "Email";
                static class Properties
                {
                    public static string RegistrationMessage = "RegistrationMessage";
                    public static string RegistrationOTP = "RegistrationOTP";
                    public static string ResetOTP = "ResetOTP";
                }
                private static string _getSetting(string settingName)
                {
                    return GetSetting(_section, settingName);
                }

                /// <summary>
                /// The inner part is combined first and then passed to the outer class's
                /// _getSetting, so the path nests both sections. Combine("Email",
                /// "RegistrationMessage") gives "Email:RegistrationMessage", and the outer call
                /// turns it into "DefaultTemplates:Email:RegistrationMessage".
                /// </summary>
                public static string RegistrationMessage { get { return DefaultTemplates._getSetting(Combine(_section, Properties.RegistrationMessage)); } }
                public static string RegistrationOTP { get { return DefaultTemplates._getSetting(Combine(_section, Properties.RegistrationOTP)); } }
                public static string ResetOTP { get { return DefaultTemplates._getSetting(Combine(_section, Properties.ResetOTP)); } }
            }
            public static class Sms
            {
                readonly static string _section = "Sms";

                static class Properties
                {
                    public static string RegistrationMessage = "RegistrationMessage";
                    public static string RegistrationOTP = "RegistrationOTP";
                    public static string ResetOTP = "ResetOTP";
                }
                private static string _getSetting(string settingName)
                {
                    return GetSetting(_section, settingName);
                }

                /// <summary>
                /// Uses the same two-step nesting as Email, giving paths such as
                /// "DefaultTemplates:Sms:ResetOTP".
                /// </summary>
                public static string RegistrationMessage { get { return DefaultTemplates._getSetting(Combine(_section, Properties.RegistrationMessage)); } }
                public static string RegistrationOTP { get { return DefaultTemplates._getSetting(Combine(_section, Properties.RegistrationOTP)); } }

                public static string ResetOTP { get { return DefaultTemplates._getSetting(Combine(_section, Properties.ResetOTP)); } }
            }
        }

        #endregion

    }
}
