/*
 * Declares a single-select data list of notification groups, read with a plain text query over
 * ellanoautomation_notificationgroups. Every member returns a fixed value: the list name, its
 * UniqueKey from the automation DataLists resources, the search and sort column
 * notificationgroupname, and CreatedBy as the contact column. The list takes no parameters and
 * does not use a stored procedure.
 */
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Providers.DataListProviders
{
    public class NotificationGroupDatalistProvider : BaseDataListProvider, IDataListProvider
    {

        /// <summary>
        /// The new modifier hides the base ClassPackage, so only callers that see this concrete
        /// type get this package string.
        /// </summary>
        public new Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.DataListProviders.NotificationGroupDatalistProvider, Ellano.Platform.Automation");
            }
        }

        public string DataListName
        {
            get
            {
                return "NotificationGroups";
            }
        }

        public string QueryString => "select * from ellanoautomation_notificationgroups";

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
                return DataLists.NotificationGroups;
            }
        }

        public DataListType DataListType => DataListType.SingleSelect;

        /// <summary>
        /// The search and sort column must be returned by the select * query above.
        /// </summary>
        public string SearchColumns => "notificationgroupname";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "notificationgroupname";

        public string Parameters { get { return null; } }

        public bool IsStoredProcedure { get { return false; } }

    }

}
