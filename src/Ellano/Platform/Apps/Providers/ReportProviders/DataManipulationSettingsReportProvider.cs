/*
 * Describes a server report listing data manipulation settings. Rows come from the
 * DataManipulationSettings data list, which declares fourteen columns. The setting id and the
 * source, destination and join ids are hidden, and each hidden id is followed by its display name.
 * The single list template shows the doc type name and the source id, source text and destination
 * property names. A row click opens the detail view through NavigationHelper with the row's app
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
	public class DataManipulationSettingsReportProvider : BaseReportProvider, IReportProvider
	{

		public string Assembly
		{
			get
			{
				// Assembly-qualified type name; type before the comma, assembly after it. It must
				// track this class.
				return "Ellano.Platform.Apps.Providers.ReportProviders.DataManipulationSettingsReportProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string ReportName
		{
			get
			{
				return "DataManipulationSettings";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Resources.Reports.DataManipulationSettings;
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
				// No static filter and no search columns, so the report imposes no fixed
				// restriction and names no search fields.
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
				return Resources.DataLists.DataManipulationSettings;
			}
		}

		public string DateColumn
		{
			get
			{
				// An empty DateColumn names no column for date-based filtering.
				return "";
			}
		}

		/// <summary>
		/// Same detail navigation as the sync settings report, driven by the row's {{appid}} and
		/// {{appinstalledappid}}.
		/// </summary>
		public string OnClick
		{
			get
			{
				return @"Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{appid}},{{appinstalledappid}},null);";
			}
		}

		public List<ReportColumn> ReportColumns
		{
			get
			{
				var retVal = new List<ReportColumn>();
                // SortIndex runs from 1 to 14 in declaration order. A new column needs an index
                // that fits this sequence.
                retVal.Add(new ReportColumn() { ReportColumnName = "manipulationsettingid", DataType = EntityAttributeType.Int, SortIndex = 1,Isvisible =false });
                retVal.Add(new ReportColumn() { ReportColumnName = "appid", DataType = EntityAttributeType.Int, SortIndex = 2 });
				retVal.Add(new ReportColumn() { ReportColumnName = "doctypeid", DataType = EntityAttributeType.Int, SortIndex = 3 }); 
				retVal.Add(new ReportColumn() { ReportColumnName = "doctypename", DataType = EntityAttributeType.String, SortIndex = 4 });
				retVal.Add(new ReportColumn() { ReportColumnName = "srcidproperty", DataType = EntityAttributeType.Int, SortIndex = 5,Isvisible =false }); 
				retVal.Add(new ReportColumn() { ReportColumnName = "srcidpropertyname", DataType = EntityAttributeType.String, SortIndex = 6 });
				retVal.Add(new ReportColumn() { ReportColumnName = "srctextproperty", DataType = EntityAttributeType.Int, SortIndex = 7,Isvisible =false });
				retVal.Add(new ReportColumn() { ReportColumnName = "srctextpropertyname", DataType = EntityAttributeType.String, SortIndex = 8 });
                // The destination and join columns follow the same pattern as the source ones: a
                // hidden numeric id, then its readable name.
                retVal.Add(new ReportColumn() { ReportColumnName = "dstidproperty", DataType = EntityAttributeType.Int, SortIndex = 9, Isvisible = false });
                retVal.Add(new ReportColumn() { ReportColumnName = "dstidpropertyname", DataType = EntityAttributeType.String, SortIndex = 10 });
                retVal.Add(new ReportColumn() { ReportColumnName = "joindoctypeid", DataType = EntityAttributeType.Int, SortIndex = 11, Isvisible = false });
                retVal.Add(new ReportColumn() { ReportColumnName = "joindoctypename", DataType = EntityAttributeType.String, SortIndex = 12 });
                retVal.Add(new ReportColumn() { ReportColumnName = "joinpropertyid", DataType = EntityAttributeType.Int, SortIndex = 13, Isvisible = false });
                retVal.Add(new ReportColumn() { ReportColumnName = "joindocpropertyname", DataType = EntityAttributeType.String, SortIndex = 14 });
                return retVal;
			}
		}

		public List<TemplateView> Templates
		{
			get
			{
				var retVal = new List<TemplateView>();
				TemplateView tview = new TemplateView();
				tview.TemplateName = "DataManipulationSettings";
				// The header widths 5, 2, 2 and 2 add up to 11 columns. The row template adds a
				// twelfth, col-sm-1, for the widgetitem_config cell, which has no heading, so the
				// header and the row both fill the Bootstrap grid.
				tview.HeaderText = @"<div id='layout_list_header'><div class='row biz-widget-list-header px-2'><div class='col-sm-5'>Doctype Name</div><div class='col-sm-2'>Source Property</div><div class='col-sm-2'>Text Property</div><div class='col-sm-2'>Destination Property</div></div></li>";
                // manipulationsettingid gives each item a distinct class, such as li-7 for setting
                // 7, and also fills the hidden hf_widgetitem_Id input. Of the name columns, only
                // doctypename, srcidpropertyname, srctextpropertyname and dstidpropertyname are
                // displayed.
                tview.TemplateText = "<li class='list-group-item no-radius no-border li-{{manipulationsettingid}}'><input type='hidden' id='hf_widgetitem_Id' value='{{manipulationsettingid}}'><div class='row'><div class='col-sm-5'>{{doctypename}}</div><div class='col-sm-2'>{{srcidpropertyname}}</div><div class='col-sm-2'>{{srctextpropertyname}}</div><div class='col-sm-2'>{{dstidpropertyname}}</div><div class='col-sm-1'><div class='widgetitem_config pull-right'></div></div></div></li>";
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
