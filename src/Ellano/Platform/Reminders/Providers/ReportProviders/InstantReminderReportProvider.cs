/*
 * Defines the InstantReminders list report, which the app provider names as its ParentReport, and
 * reads its rows from the InstantReminder data list. ReportColumns declares five columns and their
 * data types. Templates supplies the HTML header and per-row markup, and OnClick holds the script
 * a row runs to open the record's detail view. Both list getters build new lists on every access,
 * so changes to a returned list do not carry over to the next call.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using DataTypes = Ellano.Platform.Data.Enums.DataTypes;


namespace Ellano.Platform.Reminders.Providers.ReportProviders
{
	public class InstantReminderReportProvider : BaseReportProvider, IReportProvider
	{
		public string Assembly
		{
			get
			{
				// Same "Type, Assembly" literal form as the other providers, so it must be edited
				// by hand if the class or assembly changes.
				return "Ellano.Platform.Reminders.Providers.ReportProviders.InstantReminderReportProvider,Ellano.Platform.Communications";
			}
		}
		public string ReportName
		{
			get
			{
				return "InstantReminders";
			}
		}
		public UniqueKey UniqueKey
		{
			get { return Resources.Reports.InstantReminders; }
		}
		public ReportType ReportType
		{
			get { return ReportType.Report; }
		}
		public string StaticFilter
		{
			get { return null; }
		}
		public string SearchColumns
		{
			get
			{
				return "subject";
			}
		}
		public UniqueKey DataListUniqueKey
		{
			get { return Resources.DataLists.InstantReminder; }
		}
		public string DateColumn
		{
			get
			{
				return "";
			}
		}
		public string OnClick
		{
			// Uses the same {{name}} placeholder style as the row template, which has an
			// {{onclick}} slot on each row's link.
			get { return "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{instantreminderid}},{{appinstalledappid}},null);"; }
		}
		public List<ReportColumn> ReportColumns
		{
			get
			{
				// All five columns share SortIndex 0.
				List<ReportColumn> list = new List<ReportColumn>();
				list.Add(new ReportColumn()
						{
							ReportColumnName = "instantreminderid",
							DataType = (int)DataType.Int64,
							SortIndex = 0,
						});
				list.Add(new ReportColumn()
						{
							ReportColumnName = "subject",
							DataType = (int)DataType.Text,
							SortIndex = 0,
						});
				list.Add(new ReportColumn()
						{
							ReportColumnName = "body",
							DataType = (int)DataType.Text,
							SortIndex = 0,
						});
				list.Add(new ReportColumn()
						{
							ReportColumnName = "reminderstatus",
							DataType = DataTypes.LookUp,
							SortIndex = 0,
						});
				list.Add(new ReportColumn()
						{
							ReportColumnName = "statusid",
							DataType = (int)DataType.Int64,
							SortIndex = 0,
						});
				return list;
			}
		}
		public List<TemplateView> Templates
		{
			get
			{
				List<TemplateView> list = new List<TemplateView>();
				TemplateView template;
				// The header defines two col-sm-6 cells that line up with the two visible cells of
				// each row, which show subject and body. The instantreminderid and versionguid
				// values go only into hidden inputs.
				template = new TemplateView()
					{
						TemplateName = "InstantReminders",
						HeaderText = "<div id='layout_list_header'>" +
						             "<div class='row'>" +
						             "<div class='col-sm-6'>Subject</div>" +
						             "<div class='col-sm-6'>Body</div>" +
						             "</div>",
						TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{instantreminderid}}'>"
						               + "<input type='hidden' id='hf_list_Id'\tvalue='{{instantreminderid}}' />"
						               + "<input type='hidden'\tid='hf_VersionGuid'\tvalue={{versionguid}} />"
						               + "<a href='javascript:;' onclick={{onclick}}>"
						               + "<div class='row'>"
						               + "<div class='col-sm-6 list-item-main-title'>{{subject}}</div>"
						               + "<div class='col-sm-6 list-item-main-title'>{{body}}</div>"
						               + "</div>"
						               + "</a></li>"
					};

				list.Add(template);
				return list;
			}
		}
		public string ReportGroupName
		{
			get
			{
				return "";
			}
		}
	}
}
