/*
 * Provider-side source: a unique key, a name and a description.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Enums;
using Ellano.Platform.Keys;
using System;
namespace Ellano.Platform.Integrations.Providers
{
    public class Source : BaseProvider
    {
        public UniqueKey UniqueId { get; set; }

        public String SourceName { get; set; }

        public String Description { get; set; }
    }
}
