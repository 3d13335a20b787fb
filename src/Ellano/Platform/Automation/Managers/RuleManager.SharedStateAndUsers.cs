/*
 * Serves user lookups for a select list: GetUsers optionally narrows the incoming request by a
 * user-name match, loads the matching users and turns them into text/value options. This part also
 * holds static fields shared by every RuleManager instance, and a small nested type pairing an id
 * column with a text column.
 */
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Security.Principal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Automation.Enums;
using Ellano.Core.Helpers;
using Ellano.Platform.Objects;
using Ellano.Platform.Forms.Enums;
using Ellano.Helpers;
using Ellano.Platform.Automation;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Static, so one dictionary is shared across all instances and callers.
        /// </summary>
        private static Dictionary<long, bool> IsTenantsExecuting = new Dictionary<long, bool>();
        private static List<Infos.Action> actions = new List<Infos.Action>();
        private static AppIdentity AdminIdentity = null;

        [SelectMethod(MethodName = "getusers", AppName = "notificationrule", ModuleName = "platform", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken", UniqueName = "ellano_automation_scheduler_getusers", ApiName = "get users for schedulers", Description = "get scheduler users")]
        public async Task<SelectResponse<List<Option>>> GetUsers(SelectRequest srequest, string term, string authtoken)
        {
            // A term of the literal text "undefined" is treated like an empty term, so the user
            // list is not filtered.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = Exp.Like(User.Property.UserName.ToString(), term);
                // The filter is added to the caller's request before the query, so only matching
                // users are loaded.
                srequest.Filter(exp);
            }
            SelectResponse<List<User>> InfoList = await GetListAsync<User>(srequest);
            List<Option> options = new List<Option>();
            // Each user becomes an option with the user name as text and the id as a string, e.g.
            // user "ana" with id 7 becomes ("ana", "7").
            if (InfoList.Result.Count > 0)
                options = InfoList.Result.Select(obj => new Option(obj.UserName, obj.UserId.ToString())).ToList();
            else
            {
                // The placeholder has an empty value, so an empty search still returns one entry.
                options.Add(new Option("No item found", "", ""));
            }
            // TotalRecords counts the options returned, not all matching users, and is 1 when only
            // the placeholder is present.
            return new SelectResponse<List<Option>>()
            {
                Result = options,
                TotalRecords = options.Count
            };
        }

        public class AutoCompleteProperty
        {
            /// <summary>
            /// Stays 0 unless it is set.
            /// </summary>
            public long AutoCompleteIdColumn { get; set; } = 0;
            public string AutoCompleteTextColumn { get; set; }
        }
    }
}
