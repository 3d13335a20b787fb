using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Nodes;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.EventTemplates;
using Ellano.Platform.Core;
using Ellano.Platform.Core.Common;
using Ellano.Platform.Core.Common.EntityCore.Configurations;
using Ellano.Platform.Core.Common.EntityCore.QueryEngine;
using Ellano.Platform.Core.Common.EntityCore.QueryEngine.Enum;
using Ellano.Platform.Core.Custom;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Objects.Automation.Event;
using Ellano.Platform.Objects.Automation.Event.Enums;
using Ellano.Platform.Objects.Automation.Event.Models;
using Ellano.Platform.Objects.Automation.Rule;
using Ellano.Platform.Objects.Automation.Rule.Enums;
using Ellano.Platform.Objects.Automation.Rule.Models;
using Ellano.Platform.Objects.BPool;
using Ellano.Platform.Objects.BPool.Models;
using Ellano.Platform.Objects.Calendar.Calendar.Models;
using Ellano.Platform.Objects.Calendar.Event.Enums;
using Ellano.Platform.Objects.Calendar.Event.Models;
using Ellano.Platform.Objects.ChartOfAccount.Enums;
using Ellano.Platform.Objects.Common.Comment.Models;
using Ellano.Platform.Objects.Common.Language.Models;
using Ellano.Platform.Objects.Common.Login.Enums;
using Ellano.Platform.Objects.Common.Login.Models;
using Ellano.Platform.Objects.Common.Mail.Models;
using Ellano.Platform.Objects.DataDictionary;
using Ellano.Platform.Objects.DocDefinition;
using Ellano.Platform.Objects.DocDefinition.DocProperty;
using Ellano.Platform.Objects.DocDefinition.DocType;
using Ellano.Platform.Objects.Enums.Dtos;
using Ellano.Platform.Objects.Enums.Entities;
using Ellano.Platform.Objects.EventHook.Models;
using Ellano.Platform.Objects.Lead.Enums;
using Ellano.Platform.Objects.MasterData.Address.Enums;
using Ellano.Platform.Objects.NotificationEngine.Models;
using Ellano.Platform.Objects.ProjectMgmt.Activity.Enums;
using Ellano.Platform.Objects.SiteAdmin.DigitalSignature;
using Ellano.Platform.Objects.SiteAdmin.Models;
using Ellano.Platform.Objects.Util;
using Ellano.Platform.Query;
using Ellano.Platform.Query.CustomWhereObjects;
using Ellano.Platform.Query.Queries;
using static Ellano.Platform.Automation.Managers.RuleManager;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
    }
}
