/*
 * Describes, through read-only properties, what a report source exposes: its identity keys, report
 * type, filters, date and click settings, columns, templates and search columns. Every member is a
 * getter, so implementers only supply values.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Analytics.Providers;

public interface IReportProvider
{
    string Assembly { get; }
    string ReportName { get; }
    UniqueKey UniqueKey { get; }
    ReportType ReportType { get; }
    string StaticFilter { get; }
    UniqueKey DataListUniqueKey { get; }
    string DateColumn { get; }
    string OnClick { get; }
    string ReportGroupName { get; }
    List<ReportColumn> ReportColumns { get; }
    List<TemplateView> Templates { get; }
    string SearchColumns { get; }
    public UniqueKey AppUniqueKey { get; }
}
