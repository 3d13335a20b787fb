/*
 * Holds a dynamic filter defined on a report. It records the data list it reads (by id, name and
 * unique id), its value, text and mapped columns, and its control type, data type and font case.
 * It also holds a parent column, apply-for and cascading values, and an ordering index. Flags mark
 * the filter as default, unlimited, partition, required or custom. For dates it keeps a range type
 * id and a flag for replacing existing dates. It has no methods, and Report carries a list of
 * these in DynamicFilters.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Themes.Requests;
using System;
using System.Collections.Generic;
using Ellano.Platform;
using Ellano.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class DynamicFilter : BaseRequest
    {
        public long DynamicFilterId { get; set; }

        public string DynamicFilterName { get; set; }

        public long DataListId { get; set; }

        public long ReportId { get; set; }

        public string DisplayName { get; set; }

        public string ValueColumn { get; set; }

        public string TextColumn { get; set; }

        public string MappedColumn { get; set; }

        public int ControlTypeId { get; set; }

        /// <summary>
        /// Typed as a string, not a bool, so the value travels as text.
        /// </summary>
        public string IsFilterableColumn { get; set; }

        public int DataType { get; set; }

        public int FontCaseTypeId { get; set; }

        public bool IsDefault { get; set; }
        
        public bool IsUnLimited { get; set; }
        
        public string DataListName { get; set; }

        public string DataListUniqueId { get; set; }

        public string ParentColumn { get; set; }
        
        public string ApplyFor { get; set; }

        public string CascadingValue { get; set; }

        public int Index { get; set; }

        public bool IsPartition { get; set; }

        public bool IsRequired { get; set; }

        public bool IsCustomFilter { get; set; }

        public string Term { get; set; }

        public int DateRangeTypeId { get; set; }

        public bool ReplaceExistingDates { get; set; }

        public string ReportUniqueId { get; set; }

        public List<DataList> DataLists { get; set; }
        }
}
