/*
 * Declares a single-select list of roles, read with a plain text query on ellanopermissions_roles.
 * The members return fixed values: the list name, the Membership DataLists.Role key, RoleName for
 * searching and sorting, and CreatedBy as the contact column. The list takes no parameters and
 * uses no stored procedure.
 */
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Membership.Resources;

namespace Ellano.Platform.Automation.Providers.DataListProviders
{
    public class RoleDataListProvider : BaseDataListProvider, IDataListProvider
    {

        /// <summary>
        /// The new modifier hides the base ClassPackage; only references typed as this class see
        /// this package string.
        /// </summary>
        public new Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.DataListProviders.RoleDataListProvider, Ellano.Platform.Automation");
            }
        }

        public string DataListName
        {
            get
            {
                return "Roles";
            }
        }

        public string QueryString => "select * from ellanopermissions_roles";

        public QueryType QueryType
        {
            get
            {
                return QueryType.Text;
            }
        }

        public UniqueKey UniqueKey
        {
            get
            {
                return DataLists.Role;
            }
        }

        public DataListType DataListType => DataListType.SingleSelect;

        /// <summary>
        /// RoleName is both the search column and the sort key, so it must exist in
        /// ellanopermissions_roles.
        /// </summary>
        public string SearchColumns => "RoleName";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "RoleName";

        public string Parameters { get { return null; } }

        public bool IsStoredProcedure { get { return false; } }
    }

}
