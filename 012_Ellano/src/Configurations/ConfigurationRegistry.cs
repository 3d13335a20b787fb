using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;

namespace Ellano.Configurations
{
    /// <summary>
    /// Adds a configuration source whose keys match regardless of case, so "AppURL" and "appurl"
    /// reach the same value.
    /// </summary>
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
            // Copies the existing entries into an OrdinalIgnoreCase dictionary; keys differing
            // only by case collapse, and the last one copied wins.
            var data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var setting in Data)
            {
                data[setting.Key] = setting.Value;
            }

            // Replacing Data makes every later lookup on this provider case-insensitive.
            Data = data;
        }
    }
}
