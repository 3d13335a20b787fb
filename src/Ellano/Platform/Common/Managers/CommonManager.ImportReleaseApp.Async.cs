using Ellano.Configurations;
using Ellano.Data;
using Ellano.Platform.Data;
using System.Data.Common;
using System.Text.Json;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.Common.Resources;
using Ellano.Security.Principal;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Tenants.Entities;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Tenants.Requests;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Tenants.Providers;
using Ellano.Platform.Comments.Managers;
using Ellano.Platform.Managers;
using JsonElement = System.Text.Json.JsonElement;
using Ellano.Data.Sql;
using Ellano.Core;
using System.Dynamic;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Reminders.Infos;
using System.Diagnostics.Contracts;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Apps.Managers;
using System.Runtime.CompilerServices;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
    }
}
