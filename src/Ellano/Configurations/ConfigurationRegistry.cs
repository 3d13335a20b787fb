/*
 * Keeps the application's IConfiguration in a static property and turns chosen keys into strings,
 * on/off flags and a timeout. Config must run before any getter is used. Until then each getter
 * sees a null Configuration and returns null, false or 30 instead of throwing. The provider pair
 * beside it builds a configuration provider whose Load copies its entries into a dictionary that
 * ignores key case.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;

namespace Ellano.Configurations
{
    public class CaseInsensitiveConfigurationSource : IConfigurationSource
    {
        public IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            return new CaseInsensitiveConfigurationProvider();
        }
    }

    public class CaseInsensitiveConfigurationProvider : ConfigurationProvider
    {
        public override void Load()
        {
            // The copy uses OrdinalIgnoreCase, so keys that differ only in case become one entry;
            // when two such keys exist, the one enumerated last wins.
            var data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var setting in Data)
            {
                data[setting.Key] = setting.Value;
            }

            Data = data;
        }
    }

    /// <summary>
    /// The program's settings (appsettings.json), set once at start-up by Startup. Flags without a
    /// key of their own in the code are read from AppSettings.
    /// </summary>
    public static class ConfigurationRegistry
    {
        public static IConfiguration Configuration { get; private set; }

        public static void Config(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public static string GetConnectionString(string name) => Configuration?[$"ConnectionStrings:{name}"];

        public static bool IsInMaintenance() => IsTrue("AppSettings:IsInMaintenance");

        /// <summary>
        /// This is a substring test, not equality: "Production", "prod-eu" and "preprod" all count
        /// as production. A missing value becomes empty and gives false.
        /// </summary>
        public static bool IsProductionEnvironment() =>
            (Configuration?["AppSettings:Environment"] ?? string.Empty).Contains("prod", StringComparison.OrdinalIgnoreCase);

        public static bool IsDebugMode() => IsTrue("AppSettings:IsDebugMode");

        public static bool IsLogEnabled() => IsTrue("Logging:ActiveLogs:TransactionLog");

        /// <summary>
        /// Only the exact text "1" turns this on; "true" gives false here, unlike the flags read
        /// through IsTrue.
        /// </summary>
        public static bool IsRequestLogEnabled() => Configuration?["ApiLogSettings:IsLogEnable"] == "1";

        public static bool IsSyncEnabled() => IsTrue("AppSettings:IsSyncEnabled");

        public static bool IsRedirectToChat() => IsTrue("AppSettings:IsRedirectToChat");

        /// <summary>
        /// A missing or non-numeric value falls back to 30; "0" or a negative number is returned as
        /// it is.
        /// </summary>
        public static int CommandTimeOut() => int.TryParse(Configuration?["AppSettings:CommandTimeOut"], out int timeOut) ? timeOut : 30;

        public static string GetServiceName() => Configuration?["AppSettings:ServiceName"];

        public static string GetAppCode() => Configuration?["AppSettings:AppCode"];

        public static string GetMongoCacheConnString() => GetConnectionString("mongo_cache");

        /// <summary>
        /// bool.TryParse accepts "true" in any letter case, so "True" gives true, while "1", "yes"
        /// or a missing key give false.
        /// </summary>
        private static bool IsTrue(string key) => bool.TryParse(Configuration?[key], out bool value) && value;
    }
}
