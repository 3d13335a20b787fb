/*
 * Links a role to a filter with view and exclude-view flags and carries the filter and role names.
 * The filter id appears twice, as Filter_Id and FilterId, and the two are separate properties.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Requests
{
    public class FilterRole: BaseRequest, IRequest
    {
        public long FilterRoleId { get; set; }

        public long RoleId { get; set; }

        public long Filter_Id  { get; set; }

        public long FilterId { get; set; }

        public bool ViewFilter { get; set; }

        public bool ExcludeViewFilter { get; set; }

        public string FilterName { get; set; }

        public string RoleName { get; set; }
    }
}
