/*
 * Describes a server report that lists sync settings. Rows come from the AppSyncSettings data
 * list, eight report columns are declared and three id columns are hidden. The template renders
 * each row as a list item showing the source doc type name, the apply-for value and the sync query
 * under a matching header. A row click calls NavigationHelper.loadDetail with the row's app
 * values.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;


namespace Ellano.Platform.Apps.Providers.ReportProviders
{
	public class AppSyncSettingsReportProvider : BaseReportProvider, IReportProvider
	{

		public string Assembly
		{
			get
			{
				// Assembly-qualified type name; it must match where this class lives.
				return "Ellano.Platform.Apps.Providers.ReportProviders.AppSyncSettingsReportProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string ReportName
		{
			get
			{
				return "AppSyncSettings";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Resources.Reports.AppSyncSettings;
			}
		}

		public ReportType ReportType
		{
			get
			{
				return ReportType.Server;
			}
		}

		public string StaticFilter
		{
			get
			{
				// No static filter or search columns are set, so the report adds no fixed
				// restriction.
				return null;
			}
		}

		public string SearchColumns
		{
			get
			{
				return null;
			}
		}

		public UniqueKey DataListUniqueKey
		{
			get
			{
				return Resources.DataLists.AppSyncSettings;
			}
		}

		public string DateColumn
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Row click passes the row's app, {{appid}} (the installed app id, as the widget's
		/// parameter binds it), and {{appinstalledappid}} to loadDetail.
		/// </summary>
		public string OnClick
		{
			get
			{
				return "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{appid}},{{appinstalledappid}},null);";
			}
		}

		public List<ReportColumn> ReportColumns
		{
			get
			{
				var retVal = new List<ReportColumn>();
                // Hidden id columns (syncsettingid, applyforpropertyid, fromdoctypeid) still reach
                // the row for the template and click handler. Readable values sit beside them, for
                // example fromdoctypeid is hidden while fromdoctypename is shown.
                retVal.Add(new ReportColumn() { ReportColumnName = "syncsettingid", DataType = EntityAttributeType.Int, SortIndex = 1,Isvisible =false });
                retVal.Add(new ReportColumn() { ReportColumnName = "appid", DataType = EntityAttributeType.Int, SortIndex = 2 });
				retVal.Add(new ReportColumn() { ReportColumnName = "applyfordoctypeid", DataType = EntityAttributeType.Int, SortIndex = 3 }); 
				retVal.Add(new ReportColumn() { ReportColumnName = "syncquery", DataType = EntityAttributeType.String, SortIndex = 4 });
				retVal.Add(new ReportColumn() { ReportColumnName = "applyforpropertyid", DataType = EntityAttributeType.Int, SortIndex = 5, Isvisible =false }); 
				retVal.Add(new ReportColumn() { ReportColumnName = "applyfor", DataType = EntityAttributeType.String, SortIndex = 6 });
				retVal.Add(new ReportColumn() { ReportColumnName = "fromdoctypeid", DataType = EntityAttributeType.Int, SortIndex = 7,Isvisible =false });
				retVal.Add(new ReportColumn() { ReportColumnName = "fromdoctypename", DataType = EntityAttributeType.String, SortIndex = 8 });
				return retVal;
			}
		}

		public List<TemplateView> Templates
		{
			get
			{
				var retVal = new List<TemplateView>();
				TemplateView tview = new TemplateView();
				tview.TemplateName = "AppSyncSettings";
				// The header widths 2, 1 and 9 add up to the twelve-column Bootstrap grid. They
				// must match the col-sm classes in TemplateText so that headings line up with the
				// cells.
				tview.HeaderText = @"<div id='layout_list_header'><div class='row biz-widget-list-header px-2'><div class='col-sm-2'>Doctype Name</div><div class='col-sm-1'>Apply For</div><div class='col-sm-9'>Sync Query</div></div></li>";

				// syncsettingid is written twice: into the li class, giving each item its own
				// selector such as li-42 for id 42, and into the hidden hf_widgetitem_Id input
				// value.
				tview.TemplateText = "<li class='list-group-item no-radius no-border li-{{syncsettingid}}'><input type='hidden' id='hf_widgetitem_Id' value='{{syncsettingid}}'><div class='row'><div class='col-sm-2'>{{fromdoctypename}}</div><div class='col-sm-1'>{{applyfor}}</div><div class='col-sm-9'>{{syncquery}}</div></div></li>";
				retVal.Add(tview);

				return retVal;
			}
		}

		public string ReportGroupName
		{
			get
			{
				// An empty group name places the report in no named group.
				return @"";
			}
		}
	}
}
