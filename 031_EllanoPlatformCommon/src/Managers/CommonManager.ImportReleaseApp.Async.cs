using Ellano.Configurations;
using Ellano.Core.Types.DataStructures;
using Ellano.Data;
using Ellano.Platform.Data;
using System.Data.Common;
using System.Text.Json;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.Common.Resources;
using Global = Ellano.Platform.Common.Requests.Global;
using Ellano.Data.Filter;
using Ellano.Security.Principal;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Apps.Providers;
using Ellano.Platform.Common.Apps.ViewModelEntities;
using Ellano.Platform.Tenants.AppCodes;
using Ellano.Platform.Tenants.Entities;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Tenants.Requests;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Common.Localization;
using Ellano.Platform.Tenants.Providers;
using Ellano.Platform.Comments.Managers;
using Ellano.Platform.Tenants.Responses;
using Ellano.Platform.Managers;
using JsonElement = System.Text.Json.JsonElement;
using Ellano.Data.Sql;
using Ellano.Core.Expressions;
using Ellano.Core;
using Ellano.Core.Extensions;
using System.Dynamic;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Comments.Providers;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Reminders.Infos;
using Ellano.Json;
using Ellano.Platform.Common.ViewModelEntities;
using System.Diagnostics.Contracts;
using Ellano.Service.Managers;
using Ellano.Service.Workflows.ViewModelEntities;
using Ellano.Service.Workflows.Managers;
using Ellano.Service.Workflows.Infos;
using Ellano.Service.Bots.InfosV2;
using Ellano.Service.Bots.Managers;
using Ellano.Service.Bots.Requests;
using Ellano.Platform.Forms.Requests;
using Ellano.Service.Bots.Providers;
using Ellano.Platform.Reports.Managers;
using Ellano.Platform.Reports.Requests;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Common.AppCodes;
using Ellano.Service.Reports.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.ViewModelEntities;
using System.Runtime.CompilerServices;
using Ellano.Platform.Tenants.Extensions;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Responses;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
    }
}
