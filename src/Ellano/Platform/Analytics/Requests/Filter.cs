/*
 * Describes a report filter with its name, description, report, position and default index, and a
 * parameter name and value pair. It also holds an icon, short code, reference id, guid and name,
 * and the roles it is included for or excluded from. Flags cover view-all, change-all, stage
 * viewing and changing, and default status. FilterOptions holds its option rows. It declares
 * IRequest but defines no validation of its own.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System;
using System.Collections.Generic;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class Filter : BaseRequest, IRequest
    {
        public long FilterId { get; set; }

        public string FilterName { get; set; }

        public string Description { get; set; }

        public long ReportId { get; set; }

        public int FilterIndex { get; set; }

        public string ParameterName { get; set; }

        public string ParameterValue { get; set; }

        public string IconUrl { get; set; }

        public int DefaultIndex { get; set; }

        public string ShortCode { get; set; }

        public string RefGuid { get; set; }

        public string RefName { get; set; }

        public bool SystemGenerated { get; set; }

        /// <summary>
        /// Roles are kept here as one string each, unlike Report, which uses lists of role objects.
        /// </summary>
        public string IncludedRoles { get; set; }

        public string ExcludedRoles { get; set; }

        public bool ViewAll { get; set; }

        public bool ChangeAll { get; set; }

        public string AppliedForGuid { get; set; }

        public int SortTypeId { get; set; }

        public bool ViewStage { get; set; }

        public bool ChangeStage { get; set; }

        public string ColorCode { get; set; }

        public bool IsDefault { get; set; }

        public long InstalledAppId { get; set; }

        public long RefId { get; set; }

        public List<FilterOption> FilterOptions { get; set; }
        
        public bool IsStage { get; set; }
    }
}
