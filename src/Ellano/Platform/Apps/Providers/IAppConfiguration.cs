/*
 * Exposes a unique key and a method that returns a list of app configurations.
 */
using System.Collections.Generic;
using Ellano.Core;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public interface IAppConfiguration
    {
        UniqueKey UniqueKey { get; }

        List<AppConfiguration> GetAppConfigurations();
    }
}
