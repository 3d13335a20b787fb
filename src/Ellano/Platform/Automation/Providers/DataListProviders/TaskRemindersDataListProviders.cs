/*
 * Declares a single-select "Task Reminders" list over the same EllanoCommunications_Reminders
 * source and Subject columns as RemindersDataListProvider. It is told apart from that list only by
 * its name, its DataLists.TaskReminder key and its class package. Like that list, it also
 * overrides DataSource.
 */
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders.Resources;

namespace Ellano.Platform.Automation.Providers.DataListProviders
{
    public class TaskRemindersDataListProviders : BaseDataListProvider, IDataListProvider
    {

        /// <summary>
        /// Hides the base ClassPackage with new, so a BaseDataListProvider reference gets the base
        /// value.
        /// </summary>
        public new Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.DataListProviders.TaskRemindersDataListProviders, Ellano.Platform.Automation");
            }
        }

        public string DataListName
        {
            get
            {
                return "Task Reminders";
            }
        }

        /// <summary>
        /// The same value as the Reminders list, sent as text with IsStoredProcedure false.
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
                return DataLists.TaskReminder;
            }
        }

        public DataListType DataListType => DataListType.SingleSelect;

        public string SearchColumns => "Subject";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "Subject";

        public string Parameters { get { return null; } }

        public bool IsStoredProcedure { get { return false; } }


        /// <summary>
        /// Forces DataProvider.Dev in place of the base DataSource, the same as
        /// RemindersDataListProvider.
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
