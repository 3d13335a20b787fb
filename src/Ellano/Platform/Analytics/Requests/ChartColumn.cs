/*
 * Gathers the input for building chart data from a report and data list: a top-column count, the
 * column, row and group-by properties, tooltip columns, a date column with from and to dates kept
 * as strings, sort settings and dynamic parameters.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System;
using System.Collections.Generic;
using Ellano.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class ChartColumn : BaseRequest
    {
        public long ReportId { get; set; }

        public long DataListId { get; set; }

        public int ChartTopColumn { get; set; }

        public List<ChartColumnProperty> ChartColumnProperties { get; set; }

        public List<ChartRowProperty> ChartRowProperties { get; set; }


        public List<ChartGroupByProperty> ChartGroupProperties { get; set; }

        /// <summary>
        /// Reuses ChartColumnProperty, so tooltip entries carry the same id, field, alias,
        /// aggregation and sort as the value columns.
        /// </summary>
        public List<ChartColumnProperty> ToolTipColumns { get; set; }

        public string ChartDateColumn { get; set; }

        public string ChartFromDate { get; set; }

        public string ChartToDate { get; set; }

        public string SortBy { get; set; }

        public string SortColumn { get; set; }

        public DynamicParameters DynamicParameters { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
