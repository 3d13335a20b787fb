/*
 * Holds one shared string, ServiceIntegrators, exposed as CacheUniqueKey.
 */
using System;

namespace Ellano.Platform.Integrations.Resources
{
    public static class Variables
    {
        public static String CacheUniqueKey = "ServiceIntegrators";
    }
}
