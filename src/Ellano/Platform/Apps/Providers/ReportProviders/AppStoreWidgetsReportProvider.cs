/*
 * Describes a server report that shows widgets as a paged tile grid. Rows come from the data list
 * keyed AppStoreWidget, and ReportColumns declares the row fields the template can use. The single
 * template draws each row as a tile. Clicking a tile loads the widget script through the file
 * cache and then calls AddWidget init with that row's id, the same script that OnClick holds.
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
	public class AppStoreWidgetsReportProvider : BaseReportProvider, IReportProvider
	{

		public string Assembly
		{
			get
			{
				// Assembly-qualified type name; it must match this class's location.
				return "Ellano.Platform.Apps.Providers.ReportProviders.AppStoreWidgetsReportProvider,Ellano.Platform.Apps.Providers";
			}
		}

		public string ReportName
		{
			get
			{
				return "Widgets";
			}
		}

		public UniqueKey UniqueKey
		{
			get
			{
				return Resources.Reports.AppStoreWidget;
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
				// With no static filter and no search columns, the report adds no fixed
				// restriction or search fields of its own.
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
				return Resources.DataLists.AppStoreWidget;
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
		/// The widget script is loaded through the file cache before AddWidget is initialised,
		/// because init would not exist until that file has run. The {{id}} placeholder is
		/// filled per row.
		/// </summary>
		public string OnClick
		{
			get
			{
				return @"Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile(""platform/appstore/components/appstore.widget.js"", function() { Ellano.Platform.AppStore.Components.AddWidget.Instance().init({{id}});});";
			}
		}

		public List<ReportColumn> ReportColumns
		{
			get
			{
				// SortIndex orders the columns, starting at 0 for id. The template uses only id
				// and name.
				var retVal = new List<ReportColumn>();
                retVal.Add(new ReportColumn() { ReportColumnName = "id", DataType = EntityAttributeType.Int, SortIndex = 0 });
			    retVal.Add(new ReportColumn() { ReportColumnName = "name", DataType = EntityAttributeType.String, SortIndex = 1 });
				retVal.Add(new ReportColumn() { ReportColumnName = "iconname", DataType = EntityAttributeType.String, SortIndex = 2 });
				retVal.Add(new ReportColumn() { ReportColumnName = "statusid", DataType = EntityAttributeType.Byte, SortIndex = 3 });
                retVal.Add(new ReportColumn() { ReportColumnName = "statusname", DataType = EntityAttributeType.String, SortIndex = 3 });
				return retVal;
			}
		}

		public List<TemplateView> Templates
		{
			get
			{
				var retVal = new List<TemplateView>();
				TemplateView tview = new TemplateView();
				tview.TemplateName = "Widgets";
				tview.EnableSubTemplatesMode = true;
				tview.HeaderText = @"Widgets";
				// A page size of 4 matches the col-sm-3 tile width: four tiles of three grid
				// columns fill one twelve-column Bootstrap row, so each page is a single row of
				// tiles.
				tview.PageSize = 4;
                // The tile's anchor repeats the OnClick script inline, with the inner quotes
                // escaped for the C# string. If the load call changes, both copies must change
                // together. {{id}} appears in the item class and in the init call, and {{name}} in
                // the caption.
                tview.TemplateText = "<div class='col-sm-3 list-group-item list-group-item-{{id}} p-1 border-0' align='text-center' style='background-clip: content-box; filter: drop-shadow(0 0 0.90rem rgba(222,204,204, 0.8));'><div style='text-align: center !important; justify-content: center; align-items: center;'><span class='ml-20' style='color:green'><br><b></b></span><div class='box-part center' id='AppDesign'><input type='hidden' id='hf_widgetId' value=''/><a href='javascript:;'  onclick='Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile(\"platform/appstore/components/appstore.widget.js\", function() { Ellano.Platform.AppStore.Components.AddWidget.Instance().init({{id}});});'><br><div class='danlazy font-50 ' width='' height=''><i class='fa fa-krw' style='border-radius: 50%;padding:30px;'></i></div></a><div class='caption center'><span><b>{{name}}</b></span></div></div></div><div class='block m-t'></div></div>" ;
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
