/*
 * Describes the InstantReminder data list as a plain database query over the instant reminders
 * table rather than a stored procedure. The list is searched and sorted by subject, with CreatedBy
 * as its contact column. Its UniqueKey is the DataListUniqueKey that the report provider reads
 * rows from.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;


namespace Ellano.Platform.Reminders.Providers.DataListProviders
{
	public class InstantReminderDataListProvider : BaseDataListProvider, IDataListProvider
	{
		public Package ClassPackage
		{
            get
            {
                // Assembly-qualified name in the form "Type, Assembly". Because it is a literal
                // and not derived from the type, renaming or moving the class or its assembly
                // means editing this string.
                return new Package("Ellano.Platform.Reminders.Providers.DataListProviders.InstantReminderDataListProvider, Ellano.Platform.Communications");
            }
		}
		public string DataListName
		{
			get
			{
				return "InstantReminder";
			}
		}
		public string QueryString
		{
			get
			{
				// SearchColumns and SortBy below name the subject column, so it must exist among
				// the columns this query returns.
				return "select * from ellanocommunications_instantreminders";
			}
		}
		public QueryType QueryType
		{
			get
			{
				return QueryType.Database;
			}
		}
		public UniqueKey UniqueKey
		{
			get { return Resources.DataLists.InstantReminder; }
		}
		public DataListType DataListType
		{
			get
			{
				return DataListType.Standard;
			}
		}
        public string SearchColumns
        {
            get { return "subject"; }
        }
        public string ContactColumns
        {
            get { return "CreatedBy"; }
        }
		public string SortBy
		{
			get
			{
				return "subject";
			}
		}
		public string Parameters
		{
			get { return null; }
		}
	public bool IsStoredProcedure
	{
		get
			{
				return false;
			}
	}
	}
}
