/*
 * Describes the ReportRoleSettings data list, pairing each report with the installed app and
 * permission setting it is tied to. The custom query joins the role settings table to installed
 * apps and app permissions by their ids. Rows are searched and sorted by app title.
 */
using System.Linq;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.Analytics.Requests;

namespace Ellano.Platform.Analytics.Providers.DataListProviders
{
    public class ReportRoleSettingsDataListProvider : BaseDataListProvider, IDataListProvider
    {

        public Package ClassPackage
        {
            get
            {
                return new Package("Ellano.Platform.Analytics.Providers.DataListProviders.ReportRoleSettingsDataListProvider, Ellano.Platform.Analytics");
            }
        }

        public string DataListName
        {
            get
            {
                return "ReportRoleSettings";
            }
        }
        public string QueryString
        {
            get
            {
                // These are inner joins, so a role-setting row whose installedappid or
                // apppermissionid has no match is left out. A report with several role settings
                // gives one row per setting, e.g. two settings give two rows with the same
                // reportid.
                return "select rr.reportid,i.apptitle,ap.settingname from ellanoanalytics_reportrolesettings rr join ellano_installedapps i on rr.installedappid=i.installedappid join ellanopermissions_apppermissions ap on rr.apppermissionid = ap.apppermissionid";
            }
        }
        public QueryType QueryType
        {
            get
            {
                return QueryType.Custom;
            }
        }

        public UniqueKey UniqueKey
        {
            get
            {
                return DataLists.ReportRoleSettings;
            }
        }

        public DataListType DataListType
        {
            get
            {
                return DataListType.Database;
            }
        }

        public string SearchColumns
        {
            get
            {
                return "apptitle";
            }
        }

        /// <summary>
        /// No contact columns are declared here, so this returns an empty string.
        /// </summary>
        public string ContactColumns
        {
            get
            {
                return "";
            }
        }

        public string SortBy
        {
            get
            {
                return "apptitle";
            }
        }

        /// <summary>
        /// A null parameter list and a false stored-procedure flag mean the join query above runs
        /// as given.
        /// </summary>
        public string Parameters
        {
            get
            {
                return null;
            }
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
