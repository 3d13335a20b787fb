/*
 * Declares a single-select list of users from a plain text query on ellanocmn_users, searched and
 * sorted by UserName, with CreatedBy as the contact column. All members are constants, and the
 * list key comes from the Membership DataLists resources.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.Membership.Resources;

namespace Ellano.Platform.Automation.Providers.DataListProviders
{
    public class UserDataListProvider : DataSources.Providers.BaseDataListProvider, DataSources.Providers.IDataListProvider
    {

        /// <summary>
        /// Declared with new, hiding BaseDataListProvider's ClassPackage; the value returned
        /// depends on the static type of the reference.
        /// </summary>
        public new Keys.Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.DataListProviders.UserDataListProvider, Ellano.Platform.Automation");
            }

        }

        public string DataListName
        {
            get
            {
                return "Users";
            }
        }

        public string QueryString => "select * from ellanocmn_users";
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
                return DataLists.User;
            }
        }
        public DataListType DataListType => DataListType.SingleSelect;

        /// <summary>
        /// UserName serves as both search and sort column, so it must be returned by the select *
        /// query.
        /// </summary>
        public string SearchColumns => "UserName";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "UserName";

        public string Parameters { get { return null; } }

        public bool IsStoredProcedure { get { return false; } }
    }
}
