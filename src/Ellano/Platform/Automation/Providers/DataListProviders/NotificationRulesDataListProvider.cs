/*
 * Declares a single-select data list of automation rules, backed by a plain text select over
 * ellanoautomation_rules. Each member returns a constant: the list name, the
 * DataLists.NotificationRules key, rulename for searching and sorting, and CreatedBy as the
 * contact column. No parameters or stored procedure are involved.
 */
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Providers.DataListProviders
{
    public class NotificationRulesDataListProvider : BaseDataListProvider, IDataListProvider
    {

        /// <summary>
        /// Uses new to hide BaseDataListProvider's ClassPackage, so the value seen depends on the
        /// static type of the reference.
        /// </summary>
        public new Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.DataListProviders.NotificationRulesDataListProvider, Ellano.Platform.Automation");
            }
        }

        public string DataListName
        {
            get
            {
                return "NotificationRule";
            }
        }

        public string QueryString => "select * from ellanoautomation_rules";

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
                return DataLists.NotificationRules;
            }
        }

        public DataListType DataListType => DataListType.SingleSelect;

        /// <summary>
        /// rulename has to be a column of ellanoautomation_rules, because both search and sort rely
        /// on it.
        /// </summary>
        public string SearchColumns => "rulename";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "rulename";

        public string Parameters { get { return null; } }

        public bool IsStoredProcedure { get { return false; } }

    }
}
