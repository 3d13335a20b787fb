/*
 * Declares a single-select data list of document types, backed by a plain text query on
 * ellanoforms_doctypes, for picking an event template. Every member returns a fixed value: the
 * query, the search and sort column doctypename, and CreatedBy as the contact column. None of the
 * members runs a query itself.
 */
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Providers.DataListProviders
{
    public class EventTemplateDataListProvider : BaseDataListProvider, IDataListProvider
    {
        /// <summary>
        /// Declared with new, so it hides BaseDataListProvider's ClassPackage, and code holding a
        /// base-class reference gets the base member instead. The single string joins type and
        /// assembly in assembly-qualified form.
        /// </summary>
        public new Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Automation.Providers.DataListProviders.EventTemplateDataListProvider, Ellano.Platform.Automation");
            }

        }

        public string DataListName
        {
            get
            {
                return "EventTemplate";
            }
        }

        public string QueryString => "select * from ellanoforms_doctypes";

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
                return DataLists.EventTemplates;
            }
        }

        public DataListType DataListType => DataListType.SingleSelect;

        /// <summary>
        /// Searching and sorting both use doctypename, so that column must be among those the query
        /// returns.
        /// </summary>
        public string SearchColumns => "doctypename";

        public string ContactColumns => "CreatedBy";

        public string SortBy => "doctypename";

        public string Parameters { get { return null; } }

        public bool IsStoredProcedure { get { return false; } }
    }

}
