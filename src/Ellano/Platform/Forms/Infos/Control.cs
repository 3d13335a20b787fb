/*
 * Describes a form control type: its name, unique id, page and settings URLs, JavaScript variable
 * names, assembly and JSON definition. GetQuery reads ellanoforms_controls alone with an explicit
 * column list, and GetDefaultSort returns the highest controlid first.
 */
using System.Collections.Generic;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Infos
{
    public class Control : BaseInfo, IInfo
    {
        public long ControlId { get; set; }
        public string ControlName { get; set; }
        public string URL { get; set; }
        public string ControlUniqueId { get; set; }
        public string SettingsPageUrl { get; set; }
        public string JsVariableName { get; set; }
        public bool IsStaticControl { get; set; }
        public string SettingJsVariableName { get; set; }
        public string Assembly { get; set; }
        public string DataTypeIds { get; set; }
        /// <summary>
        /// No column in GetQuery feeds this list or DataTypeIds; the related rows sit in
        /// ellanoforms_controlproperties and ellanoforms_datatypecontrols, both keyed by controlid.
        /// </summary>
        public List<ControlProperty> ControlProperties { get; set; }
        public string InstalledAppIds { get; set; }
        public string ControlJson { get; set; }
        /// <summary>
        /// Returns a name other than the ellanoforms_controls table that GetQuery reads directly.
        /// </summary>
        public string __TableName => "vw_ellanoforms_controlsinfo";

        public override Select GetQuery()
        {
            // Besides the columns for the declared properties, versionguid is selected; no
            // property here carries that name.
            return new Select("ellanoforms_controls").Columns(new string[]{
            "ellanoforms_controls.controlid" ,"ellanoforms_controls.controlname","ellanoforms_controls.url",
            "ellanoforms_controls.controluniqueid","ellanoforms_controls.settingspageurl","ellanoforms_controls.jsvariablename",
            "ellanoforms_controls.isstaticcontrol","ellanoforms_controls.settingjsvariablename",
            "ellanoforms_controls.assembly","ellanoforms_controls.installedappids","ellanoforms_controls.controljson","ellanoforms_controls.versionguid"} );
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("controlid", SortOrder.Desc));
            return sort;
        }
        public enum Property
        {
            ControlId,
            ControlName,
            URL,
            ControlUniqueId,
            InstalledAppIds,
            IsStaticControl
        }
    }
}
