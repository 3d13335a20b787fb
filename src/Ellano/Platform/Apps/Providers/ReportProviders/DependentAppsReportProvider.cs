/*
 * Describes a server report that lists dependent apps. Rows come from the DependentApps data list,
 * with an app title, a dependency status text and a status colour. The template renders each row
 * as a list item holding the title and a badge coloured by statuscolor. OnClick and the anchor's
 * onclick attribute are both empty, so clicking a row starts no action.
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
	public class DependentAppsReportProvider : BaseReportProvider, IReportProvider
	{

		public string Assembly
		{
			get
			{
				// Assembly-qualified type name; it must follow this class if it is renamed or
				// moved.
				return "Ellano.Platform.Apps.Providers.ReportProviders.DependentAppsReportProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string ReportName
		{
			get
			{
				return "Dependent Apps";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Resources.Reports.DependentApps;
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
				// Neither a static filter nor search columns are set, so the report adds no
				// restriction of its own.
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
				return Resources.DataLists.DependentApps;
			}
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
			get
			{
				// An empty OnClick gives rows no click action, which matches the empty onclick in
				// the template's anchor.
				return @"";
			}
		}

		public List<ReportColumn> ReportColumns
		{
			get
			{
				var retVal = new List<ReportColumn>();
                // The two ids are hidden but still reach the row, where the template uses
                // installedappid to build element ids.
                retVal.Add(new ReportColumn() { ReportColumnName = "dependentid", DataType = EntityAttributeType.Int, SortIndex = 0,Isvisible =false });
                retVal.Add(new ReportColumn() { ReportColumnName = "installedappid", DataType = EntityAttributeType.Int, SortIndex = 1,Isvisible =false });
                retVal.Add(new ReportColumn() { ReportColumnName = "apptitle", DataType = EntityAttributeType.String, SortIndex = 2 });
                retVal.Add(new ReportColumn() { ReportColumnName = "dependentappstatus", DataType = EntityAttributeType.String, SortIndex = 3 });
                // statuscolor is never shown as text. It goes into the badge's inline color style,
                // so it must hold a valid CSS colour value.
                retVal.Add(new ReportColumn() { ReportColumnName = "statuscolor", DataType = EntityAttributeType.String, SortIndex = 4 });
				return retVal;
			}
		}

		public List<TemplateView> Templates
		{
			get
			{
				var retVal = new List<TemplateView>();
				TemplateView tview = new TemplateView();
				tview.TemplateName = "Dependent Apps";
				// The d-none d-md-block classes hide the header below the Bootstrap md breakpoint.
				// The col-sm-11 and pull-right columns mirror the row layout so that the status
				// heading sits above the badges.
				tview.HeaderText = @"<div id='layout_list_header' class='font-14 d-none d-md-block'><strong><div class='row'><div class='col-sm-11'>App Name</div><div class='pull-right'>Status</div></div></strong></div>";
                // The template is built by concatenating strings. The \t escapes place tab
                // characters between attributes, which HTML treats as ordinary whitespace.
                // installedappid fills both the item id and the hidden hf_list_Id input, for
                // example list-group-item-7 for app 7.
                tview.TemplateText = "<li class='list-group-item data-list-item'" +
				"\tid='list-group-item-{{installedappid}}'>" +
				"<input type='hidden'" +
				"\tid='hf_list_Id'" +
				"\tvalue='{{installedappid}}' /><input type='hidden'" +
				"\tid='hf_VersionGuid'" +
				"\tvalue={{versionguid}} />" +
				"<a href='javascript:;' onclick='' class='text-light-60'>" +
				"<div class='row'>" +
				"<div class='col-sm-11'><span>{{apptitle}}</span></div>" +
                "<div class='pull-right'><span style='color:{{statuscolor}}' class='badge'>{{dependentappstatus}}</span></div>" +
				"</div></a></li>";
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
