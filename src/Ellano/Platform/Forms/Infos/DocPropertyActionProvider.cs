/*
 * Describes one link between a doc property and an action provider, read by joining the link table
 * to action providers, doc properties, doc types and installed apps. GetQuery builds that select,
 * with aliases that line up with the property names, and GetDefaultSort orders the rows by action
 * index.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;
using System.Text.Json.Serialization;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Forms.Infos
{
    public class DocPropertyActionProvider : BaseInfo, IInfo
    {
        /// <summary>
        /// Key of the link row in ellano_docpropertyactionproviders, not of the action provider.
        /// </summary>
        public long DocPropertyActionProviderId { get; set; }
        public long InstalledAppId { get; set; }
        public long DocPropertyId { get; set; }
        public long ActionProviderId { get; set; }
        /// <summary>
        /// ActionType, ActionName and ControllerClass are read from the joined
        /// ellano_actionproviders row, so every link to the same provider shows the same values.
        /// </summary>
        public int ActionType { get; set; }
        public string ActionName { get; set; }
        public int ActionIndex { get; set; }
        public string ControllerClass { get; set; }
        public string DocPropertyUniqueId { get; set; }
        public string DocTypeTableName { get; set; }
        public string InstalledAppUniqueId { get; set; }
        public string ActionProviderUniqueId { get; set; }

        public enum Property { InstalledAppId, ActionType, DocPropertyId, ActionProviderId, StatusId }

        /// <summary>
        /// Kept out of JSON output so the view name is not serialized with the data.
        /// </summary>
        [JsonIgnore]
        public string __TableName => "vw_ellano_docpropertyactionproviders";

        public override Select GetQuery()
        {
            // Three tables each supply a uniqueid column, so each one is aliased to keep the names
            // apart and to match ActionProviderUniqueId, DocPropertyUniqueId and
            // InstalledAppUniqueId.
            var selectColumns = new string[] { "ellano_docpropertyactionproviders.docpropertyactionproviderid", "ellano_actionproviders.actionproviderid", "ellano_actionproviders.actionname", "ellano_actionproviders.actiontype", "ellano_actionproviders.uniqueid as actionprovideruniqueid", "ellano_actionproviders.controllerclass", "ellano_docpropertyactionproviders.installedappid", "ellano_docpropertyactionproviders.docpropertyid", "ellano_docpropertyactionproviders.actionindex", "ellano_docpropertyactionproviders.versionguid", "ellano_docpropertyactionproviders.statusid", "ellanoforms_doctypes.doctypetablename", "ellanoforms_docproperties.uniqueid as docpropertyuniqueid", "ellano_installedapps.uniqueid as installedappuniqueid" };

            // Inner joins drop any link row whose action provider, doc property, doc type or
            // installed app is missing. The doc type join refers to ellanoforms_docproperties, so
            // it must stay after that join.
            return new Select("ellano_docpropertyactionproviders")
                .Columns(selectColumns)
                .InnerJoin("ellano_actionproviders", Exp.EqColumns("ellano_docpropertyactionproviders.actionproviderid", "ellano_actionproviders.actionproviderid"))
                .InnerJoin("ellanoforms_docproperties", Exp.EqColumns("ellano_docpropertyactionproviders.docpropertyid", "ellanoforms_docproperties.docpropertyid"))
                .InnerJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoforms_doctypes.doctypeid", "ellanoforms_docproperties.doctypeid"))
                .InnerJoin("ellano_installedapps", Exp.EqColumns("ellano_installedapps.installedappid", "ellano_docpropertyactionproviders.installedappid"));
        }

        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            // Only one sort key is set, so rows that share an actionindex have no defined order
            // among themselves.
            list.Add(new Sort("actionindex", SortOrder.Ascending));
            return list;
        }
    }
}
