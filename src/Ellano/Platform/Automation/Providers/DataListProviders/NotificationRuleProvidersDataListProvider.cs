/*
 * Declares a single-select data list of rule providers, backed by a plain text query on
 * ellanoautomation_ruleproviders. The members return fixed values that name the list, key it with
 * DataLists.NotificationRuleProviders, and search and sort on ruleprovidername. CreatedBy is the
 * contact column, and there are no parameters.
 */
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Providers.DataListProviders
{
    public class NotificationRuleProvidersDataListProvider : BaseDataListProvider, IDataListProvider
    {

        /// <summary>
        /// Hides the base ClassPackage with new; a BaseDataListProvider reference returns the base
        /// member, not this assembly-qualified name.
        /// </summary>
        public new Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.DataListProviders.NotificationRuleProvidersDataListProvider, Ellano.Platform.Automation");
            }
        }

        public string DataListName
        {
            get
            {
                return "NotificationRuleProvider";
            }
        }

        public string QueryString => "select * from ellanoautomation_ruleproviders";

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
                return DataLists.NotificationRuleProviders;
            }
        }

        public DataListType DataListType => DataListType.SingleSelect;

        /// <summary>
        /// ruleprovidername serves as both the search column and the sort key, so renaming it in
        /// the table means changing both properties.
        /// </summary>
        public string SearchColumns => "ruleprovidername";

        public string ContactColumns => "CreatedBy";



        public string SortBy => "ruleprovidername";

        public string Parameters { get { return null; } }

        public bool IsStoredProcedure { get { return false; } }

    }
}
