/*
 * Pairs an app name with an integer Index; nothing in this class orders anything, so whoever reads
 * a list of these decides how Index applies.
 */
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Core.Helpers.Files.Infos;
using Newtonsoft.Json;
using App = Ellano.Platform.Apps.Providers.App;
using Ellano.Platform.Apps.Providers;
using System;

namespace Ellano.Platform.Apps.Providers
{
    public class ImportAppOrder
    {
        public int Index { get; set; }
        public string AppName { get; set; }
    }
}
