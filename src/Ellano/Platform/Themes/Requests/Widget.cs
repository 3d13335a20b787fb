namespace Ellano.Platform.Themes.Requests
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ellano.Data.Expressions;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Data.Enums;
    using Ellano.Platform.Themes.Enums;
    using Ellano.Platform.Themes.Infos;
    using Ellano.Platform.Themes.Managers;
    using Report = Ellano.Platform.Analytics.Providers.Report;

    /// <summary>
    /// Widget class
    /// </summary>
    public class Widget : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets widgetId
        /// </summary>
        public long WidgetId { get; set; }

        /// <summary>
        /// Gets or sets widgetName
        /// </summary>
        public string WidgetName { get; set; }

        /// <summary>
        /// Gets or sets widgetTypeId
        /// </summary>
        public int WidgetTypeId { get; set; }

        /// <summary>
        /// Gets or sets widgetFormatId
        /// </summary>
        public int WidgetFormatId { get; set; }

        /// <summary>
        /// Gets or sets UniqueId
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Gets or sets widgetUrl
        /// </summary>
        public string WidgetUrl { get; set; }

        /// <summary>
        /// Gets or sets iconName
        /// </summary>
        public string IconName { get; set; }

        /// <summary>
        /// Gets or sets DatalistId
        /// </summary>
        public long DataListId { get; set; }

        /// <summary>
        /// Gets or sets width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets imageUrl
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsMandatory
        /// </summary>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Gets or sets WidgetLayoutId
        /// </summary>
        public long WidgetLayoutId { get; set; }

        /// <summary>
        /// Gets or sets WidgetDesignId
        /// </summary>
        public long WidgetDesignId { get; set; }

        /// <summary>
        /// Gets or sets Parameters
        /// </summary>
        public string Parameters { get; set; }

        /// <summary>
        /// Gets or sets ReportId
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// Gets or sets Highlighter
        /// </summary>
        public string Highlighter { get; set; }

        /// <summary>
        /// Gets or sets function
        /// </summary>
        public string AppProviders { get; set; }

        /// <summary>
        /// Gets or sets function
        /// </summary>
        public string AppProviderIds { get; set; }
        
        /// <summary>
        /// Gets or sets widget height
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or Sets X coordinate
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Gets or sets Y coordinate
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Gets or sets default javascript file path for widget
        /// </summary>
        public string StaticJsPath { get; set; }

        /// <summary>
        /// Gets or sets CustomHtml
        /// </summary>
        public string CustomHtml { get; set; }

        /// <summary>
        /// Gets or sets widget css property
        /// </summary>
        public string CssProperty { get; set; }

        /// <summary>
        /// Gets or sets DeleteConfigurationIds
        /// </summary>
        public string DeleteConfigurationIds { get; set; }

        /// <summary>
        /// Gets or sets DetailWidgetData
        /// </summary>
        public List<DetailsWidgetProperty> DetailWidgetData { get; set; }

        /// <summary>
        /// Gets or sets AppConfigurationData
        /// </summary>
        public List<Ellano.Platform.Apps.Requests.AppConfiguration> AppConfigurationData { get; set; }

        /// <summary>
        /// Gets or sets Data
        /// </summary>
        public List<dynamic> Data { get; set; }
        
        /// <summary>
        /// Gets or sets ViewAllStages
        /// </summary>
        public bool ViewAllStages { get; set; }

        /// <summary>
        /// Gets or sets PortletWidgetId
        /// </summary>
        public long PortletWidgetId { get; set; }
        
        /// <summary>
        /// Gets or sets PortletWidgetHeight
        /// </summary>
        public long PortletWidgetHeight { get; set; } 

        /// <summary>
        /// Gets or sets a value indicating whether IsCollapse
        /// </summary>
        public bool IsCollapse { get; set; }


        /// <summary>
        /// Gets or sets IsFromWidgetImport
        /// </summary>
        public bool IsFromWidgetImport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating IsFromAppImport 
        /// </summary>
        public bool IsFromAppImport { get; set; }

        /// <summary>
        /// Gets or sets linkreportData
        /// </summary> 
        public Report LinkReportData { get; set; }

        /// <summary>
        /// ValidateAsync
        /// </summary>
        /// <param name="request">request parameter</param>
        /// <returns>retuns method</returns>
        public override async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            // This default value is never returned as it stands; both branches below replace it
            // before the method returns.
            ActionResponse result = new ActionResponse();
            string Error = string.Empty;
            // The select request is built from the incoming request, and the unique-name filter is
            // added to it, so the lookup runs with whatever the incoming request carries.
            var srequest = SelectRequest.FromRequest(request);
            var manager = Ellano.Dependency.DependencyConfig.Resolve<ILayoutManager>();

            // The uniqueness check runs only for a new widget, meaning WidgetId is 0. Updates to
            // an existing widget skip the lookup, so they can keep their own unique name without
            // matching themselves.
            if (this.WidgetId == 0 && this.UniqueId == null)
                Error += "Widget Unique Name Is Required";
            else if (this.WidgetId == 0)
            {
                // The name is matched only after every space becomes an underscore, so "Sales
                // Chart" is looked up as "Sales_Chart". A stored widget named "Sales_Chart"
                // therefore blocks it. A null UniqueId is reported as an error above, before
                // any lookup runs.
                Exp exp = Exp.Eq(Ellano.Platform.Themes.Infos.Widget.Property.UniqueId.ToString(), this.UniqueId.Replace(" ","_"));
                srequest.Filter(exp);
                var info = await manager.GetWidgetsAsync(srequest);
                // Any existing row with the same unique name rejects the widget. Which widget
                // holds the name, or how many do, makes no difference.
                if (info.Result.Count > 0)
                    Error += "Widget Unique Name Already Exist";
            }

            // An empty Error string means no check failed. Any text added above turns the result
            // into an error response that carries that text.
            if (string.IsNullOrEmpty(Error))
                result = ActionResponse.CreateSuccessResponse("Success");
            else
                result = ActionResponse.CreateErrorResponse("Error", Error);

            return result;
        }
    }
}
