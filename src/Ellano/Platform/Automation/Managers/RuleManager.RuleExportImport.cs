/*
 * Turns automation rules into portable XML and reads that XML back, and also serves a
 * notification-group count, notification-group lists and import logs. Export collects the active
 * rule configurations, builds a serializable Providers.Rule for each through _ExportRuleAsync, and
 * serializes the list with XmlSerializer. The private helpers below build per-rule parts, swapping
 * numeric database ids for system names, unique ids or display names found through other managers.
 * Import deserializes an uploaded file into the same List<Rule> shape and hands it to
 * _ImportRulesAsync, so both sides depend on the same Providers types.
 */
#pragma warning disable 1591

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Automation.Infos;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using System.Collections.Generic;
using System.Linq.Expressions;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers.Files.Infos;
using System.Reflection;
using System.Security.Claims;
using System.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Providers;
using Ellano.Dependency;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Infos;

namespace Ellano.Platform.Automation.Managers {
	partial class RuleManager : BaseManager_Ext, IRuleManager {
		#region Select Methods
		/// <summary>
		/// get rules counts
		/// </summary>
		[SelectMethod(ApiName = "GetCurrentIndex", AppName = "NotificationGroup", Description = "GetCurrentIndex number", UniqueName = "ellano_automation_GetCurrentIndex", MethodName = "GetCurrentIndex", ModuleName = "platform", PackageName = "ellano")]
		public async Task<SelectResponse> GetCurrentIndexAsync(SelectRequest request) {
			// Stays 0 when the query returns no table or no rows, so the response then carries
			// "0".
			var index = 0;
			// Counts the rows of the notification groups table, e.g. five stored groups give "5".
			var query = @"select count(*) from ellanoautomation_notificationgroups";
			var select = new Select().AllColumns().FromQuery(query);
			// The raw query runs through the base data-table call with the caller's request.
			var data = await base.GetDataTableAsync(request, select);
			if (data != null && data.Rows.Count > 0) {
				// The count sits in the first column of the first row; Convert.ToInt32 accepts
				// whatever numeric type the provider returns for count(*).
				index = Convert.ToInt32(data.Rows[0].ItemArray[0]);
			}

			var response = new SelectResponse();
			// The count goes back as a string in the untyped Result.
			response.Result = index.ToString();
			response.Status = ResponseStatus.Success;
			return response;
		}

		/// <summary>
		/// Get Notification Groups
		/// </summary>
		[SelectMethod(ApiName = "GetNotificationGroups", AppName = "NotificationGroup", Description = "Get All Notification Groups", UniqueName = "ellano_automation_GetNotificationGroups", MethodName = "GetNotificationGroups", ModuleName = "platform", PackageName = "ellano")]
		public async Task<SelectResponse<List<NotificationGroup>>> GetNotificationGroupsAsync(SelectRequest request) {
			// The request is passed unchanged to the base list call.
			return await base.GetListAsync<NotificationGroup>(request);
		}

		/// <summary>
		/// Export Rule by sending Notification Rule using RuleId
		/// </summary>
		[SelectMethod(ApiName = "export rules", AppName = "notificationrule", Description = "Export Rules", UniqueName = "ellano_rules_exportrules", MethodName = "exportrules", ModuleName = "platform", PackageName = "ellano")]
		public async Task<SelectResponse> ExportRulesAsync(SelectRequest sRequest) {
			List<Automation.Providers.Rule> rulelist = new List<Automation.Providers.Rule>();
			// Only active rule configurations are exported; each supplies the RuleId used for the
			// full export below.
			var rulesres = await this._GetActiveRuleConfigurationsAsync(sRequest);
			var rules = rulesres.Result;
			// With no active rules the method skips serialization and returns a null Result.
			if (rules.Count > 0) {
				for (int i = 0; i < rules.Count; i++) {
					var item = rules[i];
					//using RuleId fetching Notification Rule Data
					var ruleinfo = await this._ExportRuleAsync(sRequest, item.RuleId);
					// Rules whose export gives no result are left out; if every one is left out,
					// the XML still holds the list's root element with no children.
					if (ruleinfo.Result != null) {
						rulelist.Add(ruleinfo.Result);
					}
				}
				#region Serialize to XML
				string xmlData = "";
				using (StringWriter stringWriter = new()) {
					// The serializer is built for the list type, so ImportRulesAsync must
					// deserialize with the same List<Rule> type to read this output.
					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Automation.Providers.Rule>));
					serializer.Serialize(stringWriter, rulelist);
					xmlData = stringWriter.ToString();
				}
				// StringWriter reports UTF-16, so the serializer writes encoding="utf-16" into the
				// declaration; this attribute is removed so the returned string names no encoding
				// of its own.
				xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
				#endregion Serialize to XML
				// Reloading the text into an XmlDocument checks that it parses, and InnerXml then
				// gives the markup without the indentation whitespace, because LoadXml keeps only
				// significant whitespace by default.
				System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
				xml.LoadXml(xmlData);
				//Returning Rule Data
				return new SelectResponse { Result = xml.InnerXml };
			}
			return new SelectResponse { Result = null };
		}

		/// <summary>
		///Get success and imported logs
		/// </summary>
		[SelectMethod(ApiName = "export rules", AppName = "notificationrule", Description = "get Import logs", UniqueName = "ellano_rules_importLogs", MethodName = "GetImportLogs", ModuleName = "platform", PackageName = "ellano", ParamName1 = "logType")]
		public async Task<SelectResponse<List<ImportLog>>> GetImportLogsAsync(SelectRequest sRequest, string logType) {
			// Enum.Parse accepts a member name or a numeric string and throws ArgumentException
			// for any other text, so an unknown logType fails before any query runs.
			var logtypeid = (int)Enum.Parse(typeof(ImportLogType), logType);
			// Narrows the request to logs whose LogType equals the enum's integer value.
			Exp exp = Exp.Eq(ImportLog.Property.LogType.ToString(), logtypeid);
			sRequest.Filter(exp);
			return await base.GetListAsync<ImportLog>(sRequest);
		}

		/// <summary>
		/// Export Single Rule by sending Notification Rule using RuleId
		/// </summary>
		[SelectMethod(ApiName = "export rule", AppName = "notificationrule", Description = "Export single Rule", UniqueName = "ellano_rules_export_single_rule", MethodName = "ExportSingleRule", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId")]
		public async Task<SelectResponse> ExportSingleRuleAsync(SelectRequest sRequest, long RuleId) {
			// Uses the same XML shape as ExportRulesAsync, a list holding here just the one rule,
			// so the import side reads single and bulk exports alike.
			List<Automation.Providers.Rule> rulelist = new List<Automation.Providers.Rule>();
			//using RuleId fetching Notification Rule Data
			var ruleinfo = await this._ExportRuleAsync(sRequest, RuleId);
			// The rule's export result is added to the list as returned.
			rulelist.Add(ruleinfo.Result);
			#region Serialize to XML
			string xmlData = "";
			using (StringWriter stringWriter = new()) {
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Automation.Providers.Rule>));
				serializer.Serialize(stringWriter, rulelist);
				xmlData = stringWriter.ToString();
			}
			// Same encoding-attribute removal as in the bulk export.
			xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
			#endregion Serialize to XML
			System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
			xml.LoadXml(xmlData);
			//Returning rule data
			return new SelectResponse { Result = xml.InnerXml };
		}
		#endregion

		#region Action Methods
		/// <summary>
		/// Import Rule by By passing Rule Data
		/// </summary>
		[ActionMethod(ApiName = "Import Rules", AppName = "notificationrule", Description = "To Create Rule using Export Data", UniqueName = "ellano_rules_importrules", MethodName = "importrules", ModuleName = "platform", PackageName = "ellano", EnableLog = true)]
		public async Task<ActionResponse<List<string>>> ImportRulesAsync(ActionRequest aRequest, Ellano.Core.Helpers.Files.Infos.File filePath) {
			// The file helper is resolved from the dependency container on each call.
			var filehelper = DependencyConfig.Resolve<Ellano.Core.Helpers.IFileHelper>();
			//Deserialize the XML to List<Rule>
			List<Automation.Providers.Rule> objList = new List<Automation.Providers.Rule>();
			var serializer = new System.Xml.Serialization.XmlSerializer(objList.GetType());

			// The upload is opened through the file helper by its FullName; an empty stream ends
			// the import with error code "1" before deserialization is tried.
			using (var sr = await filehelper.GetStreamReaderAsync(filePath.FullName)) {
				if (sr.BaseStream.Length > 0)
					objList = (List<Automation.Providers.Rule>)serializer.Deserialize(sr);
				else
					return ActionResponse<List<string>>.
						CreateErrorResponse("1", "Please try again");
			}
			//pass the list<Rule>
			return await _ImportRulesAsync(aRequest, objList);
		}

		#endregion

		#region private methods
		/// <summary>
		/// export rule actions using ruleId
		/// </summary>
		private async Task<List<Automation.Providers.RuleAction>> _ExportRuleActionsAsync(SelectRequest sRequest, long ruleId) {
			// Builds one exported action per stored rule action, in the order GetRuleActionsAsync
			// returns them.
			List<Automation.Providers.RuleAction> ruleActionsData = new List<Automation.Providers.RuleAction>();
			// The managers used for id-to-name lookups are resolved once, before the loop.
			var stageManager = DependencyConfig.Resolve<IStageManager>();
			var appManager = DependencyConfig.Resolve<IAppManager>();
			var dashBoardManager = DependencyConfig.Resolve<IDashboardManager>();
			var providerManager = DependencyConfig.Resolve<IProviderManager>();
			var _reportManager = DependencyConfig.Resolve<IReportManager>();
			var formmanager = DependencyConfig.Resolve<IFormManager>();
			var ruleActionsInfoRes = await GetRuleActionsAsync(sRequest, ruleId);
			var ruleActionsInfo = ruleActionsInfoRes.Result;
			if (ruleActionsInfo.Count > 0) {
				foreach (Automation.Infos.RuleAction ruleAction in ruleActionsInfo) {
					//Get ActionSystemName using ActionId
					var actionProviderInfores = await GetActionAsync(sRequest, ruleAction.ActionId);
					var actionProviderInfo = actionProviderInfores.Result;
					//create RuleActionData to serialize
					Automation.Providers.RuleAction ruleActionData = new Automation.Providers.RuleAction();
					//create ActionRecipientData to serialize
					Automation.Providers.ActionRecipient actionRecipientData = new Automation.Providers.ActionRecipient();

					ruleActionData.RuleActionName = ruleAction.RuleActionName;
					// ExecuteStatusId is turned into its digit string and parsed, which maps the
					// number to the ExecuteActionStatus member with that value, e.g. 1 becomes the
					// member whose value is 1.
					ruleActionData.ExecuteActionStatus = (ExecuteActionStatus)Enum.Parse(typeof(ExecuteActionStatus), ruleAction.ExecuteStatusId.ToString());
					if (actionProviderInfo != null) {
						ruleActionData.ActionUniqueId = actionProviderInfo.SystemName;
						// Subject defaults to BString1; the Send Email branch overwrites it with
						// BString4.
						ruleActionData.Subject = ruleAction.BString1;

						// Branches match on the provider's ActionName text, so a provider with any
						// other name adds no action-specific fields.
						if (actionProviderInfo.ActionName == "Send Notification") {
							// String4 holds the notification type as text; Enum.Parse accepts a
							// name or a number and the export keeps the member name.
							var NotificationType = (NotificationType)Enum.Parse(typeof(NotificationType), ruleAction.String4.ToString());
							ruleActionData.String4 = NotificationType.ToString();
							// String2 is carried only for parent actions and only when non-empty.
							if (ruleAction.IsParent) {
								if (!string.IsNullOrEmpty(ruleAction.String2)) {
									ruleActionData.String2 = ruleAction.String2;
								}
								ruleActionData.IsParent = ruleAction.IsParent;
							}
							// The switch compares the type's name; types other than these four add
							// no extra fields.
							switch (NotificationType.ToString()) {
								case "Form":
									// For a form notification String6 holds a configuration id,
									// which is replaced by the configuration's UniqueId when
									// found.
									var response = await appManager.GetConfigurationAsync(sRequest, Convert.ToInt64(ruleAction.String6));
									if (response.Result != null)
										ruleActionData.String6 = response.Result.UniqueId;
									break;
								case "Link":
									ruleActionData.String5 = ruleAction.String5;
									break;
								case "DashBoard":
									//check dashboardid is Long
									var dashboardid = 0L;
									// Only a numeric BString11 is looked up; a found dashboard
									// replaces it with the dashboard name and puts its group name
									// in Bstring12.
									var IsLongType = long.TryParse(ruleAction.BString11, out dashboardid);
									//If it's long value get dashboard details by using dashboardid
									if (IsLongType) {
										var dashBoardInfo = await dashBoardManager.GetDashboardAsync(sRequest, dashboardid);
										if (dashBoardInfo.Result != null) {
											ruleActionData.Bstring11 = dashBoardInfo.Result.DashboardName;    /*dashboard Name*/
											ruleActionData.Bstring12 = dashBoardInfo.Result.DashboardGroupName;/*dashboardgroupname*/
										}
									}
									break;
								case "Report":
									//check reportid is Long
									var reportid = 0L;
									// BString8 is parsed as a report id and, when the report is
									// found, replaced by its UniqueId.
									var islongtype = long.TryParse(ruleAction.BString8, out reportid);
									var reportinfo = await _reportManager.GetReportAsync(sRequest, reportid);
									if (reportinfo.Result != null) {
										ruleActionData.Bstring8 = reportinfo.Result.UniqueId;
									}
									break;
							}
						}
						else if (actionProviderInfo.ActionName == "Send Task") {
							// BString8 is the action form id and BString10 the open form id; each
							// is exported as the form's FormUniqueId, and its companion BString9
							// or BString11 is copied only when that id is present.
							if (!string.IsNullOrEmpty(ruleAction.BString8)) {
								var formInfoRes = await formmanager.GetFormAsync(sRequest, Convert.ToInt64(ruleAction.BString8));//bstring8==action_form_id
								if (formInfoRes.Result != null)
									ruleActionData.Bstring8 = formInfoRes.Result.FormUniqueId;
								ruleActionData.Bstring9 = ruleAction.BString9;
							}
							if (!string.IsNullOrEmpty(ruleAction.BString10)) {
								var formInfoRes = await formmanager.GetFormAsync(sRequest, Convert.ToInt64(ruleAction.BString10));//bstring10==open_form_id
								if (formInfoRes.Result != null)
									ruleActionData.Bstring10 = formInfoRes.Result.FormUniqueId;
								ruleActionData.Bstring11 = ruleAction.BString11;//config unique id 
							}
							// The two form states are copied whether or not any form id was set.
							ruleActionData.Bstring12 = ruleAction.BString12;//action_form_state
							ruleActionData.Bstring13 = ruleAction.BString13;//open_form_state

							// For parent task actions String2 and String3 are each copied only
							// when non-empty.
							if (ruleAction.IsParent) {
								if (!string.IsNullOrEmpty(ruleAction.String2)) {
									ruleActionData.String2 = ruleAction.String2;
								}
								if (!string.IsNullOrEmpty(ruleAction.String3)) {
									ruleActionData.String3 = ruleAction.String3;
								}
								ruleActionData.IsParent = ruleAction.IsParent;
							}
						}
						else if (actionProviderInfo.ActionName == "Send Sms") {
							//No Operation for Send Sms
						}
						else if (actionProviderInfo.ActionName == "Send Email") {
							// String7 is copied only when true; false is the exported object's
							// default.
							if (ruleAction.String7)
								ruleActionData.String7 = ruleAction.String7;
							// The email subject comes from BString4 and replaces the BString1
							// value set above.
							ruleActionData.Subject = ruleAction.BString4;//Subject
						}
						else if (actionProviderInfo.ActionName == "Stage Change") {
							//No Operation for Stage Change
						}
						else if (actionProviderInfo.ActionName == "Api Integration") {
							//get integrationServiceName using bstring4:integrationId
							if (!string.IsNullOrEmpty(ruleAction.BString4)) {
								// BString4 holds the integration service id; the service's
								// UniqueId is exported as IntegrationServiceName.
								var integrationServiceInfoRes = await providerManager.GetServiceAsync(sRequest, Convert.ToInt64(ruleAction.BString4));
								var integrationServiceInfo = integrationServiceInfoRes.Result;
								if (integrationServiceInfo != null) {
									ruleActionData.IntegrationServiceName = integrationServiceInfo.UniqueId;
								}
							}
						}
						else if (actionProviderInfo.ActionName == "Execute Query") {
							//No Operation for Gets Values from DB with specific query
						}
						else if (actionProviderInfo.ActionName == "Property Change") {
							//No Operation for ChangePropertyValue
						}
					}
					//Get report by reportid
					if (ruleAction.ExternalReportId != 0) {
						// A non-zero ExternalReportId is exported as the report's UniqueId; zero
						// means no report and skips the lookup.
						var reportinfo = await _reportManager.GetReportAsync(sRequest, ruleAction.ExternalReportId);
						if (reportinfo.Result != null) {
							ruleActionData.ExternalReportUniqueId = reportinfo.Result.UniqueId;
						}
					}
					// Body is always copied from BString2, whatever the action type.
					ruleActionData.Body = ruleAction.BString2;

					if (ruleAction.ParentActionId != 0) {
						// The parent is referred to by its RuleActionName instead of its numeric
						// id.
						var ruleActionInfoRes = await GetRuleActionAsync(sRequest, ruleAction.ParentActionId);
						var ruleActionInfo = ruleActionInfoRes.Result;
						if (ruleActionInfo != null) {
							ruleActionData.ParentActionName = ruleActionInfo.RuleActionName;
						}
					}
					ruleActionData.ResultActionName = ruleAction.ResultActionName;
					ruleActionData.Users = ruleAction.Users;
					ruleActionData.SecondaryUsers = ruleAction.SecondaryUsers;
					ruleActionData.ActionCondition = ruleAction.SqlWhere;
					// Zero means no group; otherwise the group's name is exported in place of its
					// id.
					if (ruleAction.NotificationGroupId != 0) {//Get NotificationGroup using NotificationGroupId
						var groupinfo = await GetNotificationGroupByIdAsync(sRequest, ruleAction.NotificationGroupId);
						if (groupinfo.Result != null) {
							ruleActionData.NotificationGroupName = groupinfo.Result.NotificationGroupName;
						}
					}
					//Get Stage Name and StageName by using ApproveStageId
					if (ruleAction.ApproveStageId != 0) {
						// A stage is exported by name, together with the UniqueId of its installed
						// app when that app id is non-zero.
						var stageInfoRes = await stageManager.GetStageAsync(sRequest, ruleAction.ApproveStageId);
						var stageInfo = stageInfoRes.Result;
						if (stageInfo != null) {
							ruleActionData.ApprovedStageName = stageInfo.StageName;
							if (stageInfo.InstalledAppId != 0) {
								//get InstalledAppName
								var installedAppInfoRes = await appManager.GetInstalledAppAsync(sRequest, stageInfo.InstalledAppId);
								var installedAppInfo = installedAppInfoRes.Result;
								if (installedAppInfo != null) {
									ruleActionData.StageUniqueId = installedAppInfo.UniqueId;
								}
							}
						}
					}
					//Get RuleEventEvent Name By using RuleEventId
					if (ruleAction.RuleEventId != 0) {
						// Two lookups reach the event: the rule event id gives the rule event,
						// then its EventId gives the event whose SystemName is exported.
						var ruleventinfo = await _GetRuleEventAsync(sRequest, ruleAction.RuleEventId);
						if (ruleventinfo.Result != null) {
							var eventinfo = await _GetEventAsync(sRequest, ruleventinfo.Result.EventId);
							if (eventinfo.Result != null) {
								ruleActionData.RuleActionEvent = eventinfo.Result.SystemName;
							}
						}
					}
					//Get Recipient Data
					var actionRecipentInfo = await GetActionRecipientAsync(sRequest, ruleAction.RuleActionId);
					// Recipients are filled only when the action has a recipient record; otherwise
					// an empty ActionRecipient without a RuleActionName is still attached.
					if (actionRecipentInfo.Result != null) {
						var recipientProvidersInfoRes = await GetRecipientProvidersAsync(sRequest);
						var recipientProvidersInfo = recipientProvidersInfoRes.Result;
						if (recipientProvidersInfo != null) {
							// Every registered recipient provider is tried against the same
							// recipient record.
							foreach (RecipientProvider recipientProvider in recipientProvidersInfo) {
								var resobj = actionRecipentInfo.Result;
								// Each provider's ColumnName selects a property on the recipient
								// object; an unknown name or a null value is treated as empty.
								var value = resobj.GetType().GetProperty(recipientProvider.ColumnName)?.GetValue(resobj, null)?.ToString() ?? string.Empty;
								IRecipientProvider RProvider;
								// The named property holds the selected ids as text; an unknown
								// property name or a null value gives an empty string, which skips
								// the export call.
								string recipientcolumns = resobj.GetType().GetProperty(recipientProvider.ColumnName)?.GetValue(resobj, null)?.ToString() ?? string.Empty;//userrecipients selected column ids

								// The provider is created by reflection from its AssemblyName and
								// turns the stored ids into exportable recipient data.
								RProvider = _reflectionHelper.Create<IRecipientProvider>(recipientProvider.AssemblyName);
								if (recipientcolumns.Length > 0) {
									var recipients = await RProvider.ExportReceipientsAsync(sRequest, recipientcolumns);
									// Only UserRecipients and RoleRecipients results are kept; a
									// provider bound to any other column is called but its result
									// is not stored.
									if (recipientProvider.ColumnName == "UserRecipients") {
										actionRecipientData.UserRecipients = recipients;
									}
									else if (recipientProvider.ColumnName == "RoleRecipients") {
										actionRecipientData.RoleRecipients = recipients;
									}
								}
							}
						}
						actionRecipientData.RuleActionName = ruleAction.RuleActionName;
					}
					// ActionRecipients is set for every action, so it is never null in the export.
					ruleActionData.ActionRecipients = actionRecipientData;
					ruleActionsData.Add(ruleActionData);
				}
			}
			// With no stored actions the list comes back empty.
			return ruleActionsData;
		}

		/// <summary>
		/// export event groups for advance mode using ruleInfo
		/// </summary>
		private async Task<List<Automation.Providers.EventGroup>> _ExportEventGroupsForAdvanceModeAsync(SelectRequest sRequest, Automation.Infos.Rule ruleInfo) {
			List<Automation.Providers.EventGroup> eventGroupsData = new List<Automation.Providers.EventGroup>();
			// Event groups are read by the rule's id; each exported group carries the rule name
			// and its events, not the group's own id.
			var eventGroupsInfoRes = await GetEventGroupsAsync(sRequest, ruleInfo.RuleId);
			var eventGroupsInfo = eventGroupsInfoRes.Result;
			if (eventGroupsInfo.Count > 0) {
				foreach (Automation.Infos.EventGroup eventGroup in eventGroupsInfo) {
					//EventGroup eventgroupdata to Serialize
					var eventGroupData = new Automation.Providers.EventGroup();
					List<Automation.Providers.RuleEvent> ruleEventsData = new List<Automation.Providers.RuleEvent>();
					eventGroupData.RuleName = ruleInfo.RuleName;
					var ruleEventsInfoRes = await GetRuleEventsByEventGroupIdAsync(sRequest, eventGroup.EventGroupId);
					var ruleEventsInfo = ruleEventsInfoRes.Result;
					// A group without rule events is still exported, with an empty RuleEvents
					// list.
					if (ruleEventsInfo.Count > 0) {
						foreach (Automation.Infos.RuleEvent ruleEvent in ruleEventsInfo) {
							// EventTypeId goes through its digit string into Enum.Parse, so e.g.
							// an id of 2 is exported as the name of the EventType member whose
							// value is 2.
							var EventType = (EventType)Enum.Parse(typeof(EventType), ruleEvent.EventTypeId.ToString());
							var ruleventdata = new Automation.Providers.RuleEvent();
							ruleventdata.EventType = EventType.ToString();
							// UpdatedColumnName is set only for events that name a column.
							if (!string.IsNullOrEmpty(ruleEvent.EventColumnName)) {
								ruleventdata.UpdatedColumnName = ruleEvent.EventColumnName;
							}
							ruleEventsData.Add(ruleventdata);
						}
					}
					eventGroupData.RuleEvents = ruleEventsData;
					eventGroupsData.Add(eventGroupData);
				}
			}
			return eventGroupsData;
		}
		#endregion
	}
}
