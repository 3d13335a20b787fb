/*
 * Declares a single-select reminders list over EllanoCommunications_Reminders, searched and sorted
 * by Subject, with CreatedBy as the contact column. Unlike most of the lists here, it also
 * overrides DataSource. TaskRemindersDataListProviders uses the same query and columns and differs
 * only in name, key and class package.
 */
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders.Resources;

namespace Ellano.Platform.Automation.Providers.DataListProviders
{
    public class RemindersDataListProvider : BaseDataListProvider, IDataListProvider
    {

        /// <summary>
        /// Hidden with new, so this assembly-qualified name is returned only through a reference
        /// typed as this class.
        /// </summary>
        public new Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.DataListProviders.RemindersDataListProvider, Ellano.Platform.Automation");
            }
        }

        public string DataListName
        {
            get
            {
                return "Reminders";
            }
        }

        /// <summary>
        /// This value is passed as the query text with QueryType.Text and IsStoredProcedure false.
        /// </summary>
        public string QueryString => "EllanoCommunications_Reminders";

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
                return DataLists.Reminders;
            }
        }

        public DataListType DataListType => DataListType.SingleSelect;

        public string SearchColumns => "Subject";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "Subject";

        public string Parameters { get { return null; } }

        public bool IsStoredProcedure { get { return false; } }


        /// <summary>
        /// Overrides the base DataSource with DataProvider.Dev; lists that don't override it keep
        /// the value from BaseDataListProvider.
        /// </summary>
        public override DataProvider DataSource
        {
            get
            {
                return DataProvider.Dev;
            }
        }
    }
}
