/*
 * Holds lookup and status endpoints for rule actions, plus follower lookups for a record. Each
 * rule-action lookup builds an equality filter on one property and ANDs it with any filter already
 * on the request. It then fetches one match, or a list when matching by rule. The status change
 * needs an identity on the request, saves the new status, commits, and then reloads the rule
 * action through the id lookup. The follower methods resolve their managers on every call; the
 * primary-key variant maps follower user ids to user records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Data.Expressions;

using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Membership.Managers;
using Follower = Ellano.Platform.Forms.Infos.Follower;

namespace Ellano.Platform.Automation.Managers
{
	internal partial class RuleManager
	{
		/// <summary>
		/// The SelectMethod attribute exposes this lookup under its unique name, with ParamName1
		/// naming the RuleActionId argument.
		/// </summary>
		[SelectMethod(ApiName = "get ruleaction", AppName = "notificationrule", Description = "get ruleaction", UniqueName = "ellano_automation_ruleaction_get", MethodName = "getruleaction", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleActionId")]
		public async Task<SelectResponse<RuleAction>> GetRuleActionAsync(SelectRequest request, long RuleActionId)
		{
			Exp filter = Exp.Eq(RuleAction.Property.RuleActionId.ToString(), RuleActionId);
			// AND-ing keeps any filter the caller already set; for example, a caller filter on
			// RuleId plus id 5 matches only id 5 within that rule.
			filter = (request.Filter() == null) ? filter : request.Filter() & filter;
			return await this.GetSingleAsync<RuleAction>(request.Filter(filter));
		}

		/// <summary>
		/// This overload uses the same filter pattern but matches on RuleActionName, and it carries
		/// no SelectMethod attribute.
		/// </summary>
		public async Task<SelectResponse<RuleAction>> GetRuleActionAsync(SelectRequest request, string RuleActionName)
		{
			Exp filter = Exp.Eq(RuleAction.Property.RuleActionName.ToString(), RuleActionName);
			filter = (request.Filter() == null) ? filter : request.Filter() & filter;
			return await this.GetSingleAsync<RuleAction>(request.Filter(filter));
		}

		[SelectMethod(ApiName = "get ruleaction by eventgroupid", AppName = "notificationrule", Description = "get ruleaction by eventgroupid", UniqueName = "ellano_automation_ruleaction_getruleactionbyeventgroupid", MethodName = "getruleactionbyeventgroupid", ModuleName = "platform", PackageName = "ellano", ParamName1 = "EventGroupId")]
		public async Task<SelectResponse<RuleAction>> GetRuleActionByEventGroupIdAsync(SelectRequest request, long EventGroupId)
		{
			// Only one rule action is fetched for the event group, through GetSingleAsync.
			Exp filter = Exp.Eq(RuleAction.Property.EventGroupId.ToString(), EventGroupId);
			filter = (request.Filter() == null) ? filter : request.Filter() & filter;
			return await this.GetSingleAsync<RuleAction>(request.Filter(filter));
		}

		[SelectMethod(ApiName = "get ruleactions", AppName = "notificationrule", Description = "get ruleactions", UniqueName = "ellano_automation_ruleaction_getruleactions", MethodName = "getruleactions", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId")]
		public async Task<SelectResponse<List<RuleAction>>> GetRuleActionsAsync(SelectRequest request, long RuleId)
		{
			Exp filter = Exp.Eq(RuleAction.Property.RuleId.ToString(), RuleId);
			filter = (request.Filter() == null) ? filter : request.Filter() & filter;
			// The list goes through _GetRuleActionsAsync, not GetSingleAsync, so every rule action
			// of the rule can be returned.
			return await _GetRuleActionsAsync(request.Filter(filter));
		}

		[ActionMethod(ApiName = "change rule action status", AppName = "notificationrule", Description = "change rule action status", UniqueName = "ellano_automation_ruleactionstatus_change", MethodName = "changeruleactionstatus", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleActionId", ParamName2 = "Status")]
		public async Task<ActionResponse<RuleAction>> ChangeRuleActionStatusAsync(ActionRequest aRequest, long ruleActionId, ExecuteActionStatus Status)
		{

			// A request with no identity is refused with InvalidToken before any transaction is
			// opened.
			if (aRequest.Identity is null)
			{
				return ActionResponse<RuleAction>.CreateErrorResponse(ErrorCodes.InvalidToken, "");
			}

			using (RequestTransaction requestTrans = await aRequest.BeginTransactionAsync())
			{
				SelectRequest selectRequest = SelectRequest.FromRequest(aRequest);

				RuleActionEntity entity = await _repository.GetAsync<RuleActionEntity>(selectRequest, ruleActionId);

				// The enum value is stored as its integer in ExecuteStatusId.
				entity.ExecuteStatusId = (int)Status;
				var saveres = await _repository.SaveAsync<RuleActionEntity>(aRequest, entity);
				// A failed save rolls back a transaction opened here and returns code "417" with
				// the save's message.
				if (saveres.Status != ResponseStatus.Success)
				{
					if (requestTrans.StartedLocal) await aRequest.RollbackTransactionAsync();
					return ActionResponse<RuleAction>.CreateErrorResponse("417", saveres.Message);
				}

				if (requestTrans.StartedLocal) await aRequest.CommitTransactionAsync();

				// The reload runs after the commit and fetches the saved row through the id
				// overload, using the entity's __Id.
				SelectResponse<RuleAction> ruleActionInfoRes = await this.GetRuleActionAsync(selectRequest, entity.__Id);

				RuleAction ruleActionInfo = ruleActionInfoRes.Result;

				return ActionResponse<RuleAction>.CreateSuccessResponse("RuleAction Status Changed Successfully", ruleActionInfo);
			}
		}

		[SelectMethod(ApiName = "get follwers by pk id", AppName = "notificationrule", Description = "get follers by pk value", UniqueName = "ellano_automation_ruleaction_getfollowers", MethodName = "GetFollowersByPkId", ModuleName = "platform", PackageName = "ellano", ParamName1 = "PrimaryKeyId")]
		public async Task<SelectResponse<List<User>>> GetFollowersByPkIdAsync(SelectRequest srequest, long PrimaryKeyId)
		{
			List<User> users = new List<User>();
			IFollowerManager follwermanager = Dependency.DependencyConfig.Resolve<IFollowerManager>();
			IIdentityManager getUsers = Dependency.DependencyConfig.Resolve<IIdentityManager>();
			Exp filter = Exp.Eq("RefId", PrimaryKeyId);
			// The RefId filter is set on the caller's request only for the follower query.
			srequest.Filter(filter);
			SelectResponse<List<Follower>> followersdata = await follwermanager.GetFollowersAsync(srequest);
			// Clearing the filter to null keeps RefId out of the user lookup, but it also drops
			// any filter the caller had set on srequest.
			srequest.Filter((Exp)null);
			// When the follower result is null or empty, the method returns an empty user list and
			// skips the user lookup.
			if (followersdata.Result != null && followersdata.Result.Count > 0)
			{
				// The follower user ids are passed to GetUsersAsync in follower order.
				List<long> usersinfo = followersdata.Result.Select(x => x.UserId).ToList();
				SelectResponse<List<User>> userinfo = await getUsers.GetUsersAsync(srequest, usersinfo);
				users = userinfo.Result;
			}
			return new SelectResponse<List<User>>() { Result = users };
		}

		[SelectMethod(ApiName = "get follwers by versionguid", AppName = "notificationrule", Description = "get follers by versionguid value", UniqueName = "ellano_automation_ruleaction_getfollowersbyversionguid", MethodName = "GetFollowersByVersionGuid", ModuleName = "platform", PackageName = "ellano", ParamName1 = "versionguid")]
		public async Task<SelectResponse<List<Follower>>> GetFollowersByVersionGuidAsync(SelectRequest srequest, string versionguid)
		{
			// The version guid is passed unchanged to the follower manager, and its response is
			// returned as is.
			IFollowerManager follwermanager = Dependency.DependencyConfig.Resolve<IFollowerManager>();
			return await follwermanager.GetFollowersAsync(srequest, versionguid);
		}
	}
}
