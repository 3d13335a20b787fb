/*
 * Describes a form as a flat record joined with the title of the installed app it belongs to.
 * GetQuery selects a fixed list of form columns plus apptitle by left-outer-joining the installed
 * apps table on forminstalledappid. GetDefaultSort puts the highest formid first.
 */
using Ellano.Core;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    public class SimpleForm : BaseInfo, IInfo
    {
        public long FormId { get; set; }

        public string FormName { get; set; }

        public int FormTypeId { get; set; }

        public bool IsDefault { get; set; }

        public string FormUniqueId { get; set; }

        public string FormJsVariableName { get; set; }

        public long ParentFormId { get; set; }

        public string DocTypeUniqueId { get; set; }

        public bool IsDefaultFormChanged { get; set; }

        public long ReportId { get; set; }

        public long FormInstalledAppId { get; set; }

        public string EditFormName { get; set; }

        public string SuccessMessage { get; set; }

        public string EditFormSuccessMessage { get; set; }

        public string AppTitle { get; set; }

        /// <summary>
        /// Includes names with no matching property on this class, namely AppConfigurationId,
        /// EditAppConfigId, RequestId, JsUrl and DefaultJsUrl. Properties such as IsDefault,
        /// DocTypeUniqueId and AppTitle have no entry.
        /// </summary>
        public enum Property
        {
            FormId,
            FormName,
            FormTypeId,
            FormUniqueId,
            AppConfigurationId,
            EditAppConfigId,
            RequestId,
            JsUrl,
            DefaultJsUrl,
            ParentFormId,
            FormInstalledAppId
        }

        public string __TableName => "ellanoforms_forms";

        public override Select GetQuery()
        {
            // Columns are qualified by table because two tables are joined. tenantid, versionguid,
            // doctypeid and statusid are selected although this class declares no property of
            // those names, and apptitle is the only column taken from installed apps.
            string[] columns = {
                TableName.EllanoForms +".formid",
                TableName.EllanoForms +".formname",
                TableName.EllanoForms +".formtypeid",
                TableName.EllanoForms +".tenantid",
                TableName.EllanoForms + ".versionguid",
                TableName.EllanoForms +".isdefault",
                TableName.EllanoForms +".formuniqueid",
                TableName.EllanoForms +".formjsvariablename",
                TableName.EllanoForms + ".doctypeid",
                TableName.EllanoForms +".parentformid",
                TableName.EllanoForms +".isdefaultformchanged",
                TableName.EllanoForms + ".statusid",
                TableName.EllanoForms +".reportid",
                TableName.EllanoForms + ".forminstalledappid",
                TableName.EllanoForms + ".editformname",
                TableName.EllanoForms + ".successmessage",
                TableName.EllanoForms + ".editformsuccessmessage",
                TableName.EllanoInstalledApps + ".apptitle"
            };
            // The left outer join keeps forms that have no installed app. A form whose
            // forminstalledappid matches no installedappid still comes back once, with apptitle
            // null.
            Select query = new Select(TableName.EllanoForms)
                .Columns(columns)
                .LeftOuterJoin(TableName.EllanoInstalledApps, Exp.EqColumns(TableName.EllanoInstalledApps + ".installedappid", TableName.EllanoForms + ".forminstalledappid"));
            return query;
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("formid", SortOrder.Descending));
            return sort;
        }
    }
}
