/*
 * Supplies fixed metadata for a task-duration form control through the IControl interface. Every
 * getter returns a constant or builds a new value on each read, so no state is kept between calls
 * and no call order is needed. The metadata covers the component and settings script paths, the
 * JavaScript names, a key, the accepted data type ids and one configurable property.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Keys;
using System.Collections.Generic;


namespace Ellano.Platform.Providers.ControlProviders
{
    public class TaskDuarationControlProvider: IControl
    {

        public string Assembly
        {
            get
            {
                // Assembly-qualified type name in "type, assembly" form, naming this provider
                // class.
                return "Ellano.Platform.Providers.ControlProviders.TaskDuarationControlProvider,Ellano.Platform.Providers.ControlProviders";
            }
        }
        public  string URL {
            get
            {
                // Relative path of the component script; its settings script is given separately
                // by SettingsPageUrl.
                return "apps/pm/controls/taskduration.component.js";
            }
        }
        public string SettingsPageUrl
        {
            get
            {
                return "apps/pm/controls/taskduration.settings.js";
            }
        }

        public string ControlName
        {
            get
            {
                return "TaskDuration";
            }
        }
        public UniqueKey UniqueKey
        {
            get
            {
                // Taken from the shared Controls key set, so the key stays the same in every place
                // that uses Controls.TaskDuration.
                return Controls.TaskDuration;
            }
        }
        public string JsVariableName
        {
            get
            {
                return "Ellano.Apps.PM.Controls.TaskDuaration";
            }
        }
        public string SettingJsVariableName
        {
            get
            {
                return "Ellano.Apps.PM.Controls.TaskDuration_Settings";
            }
        }
        public bool IsStaticControl
        {
            get
            {
                return true;
            }
        }
        public List<int> DataTypeIds
        {
            get
            {
                // A new list is built on every read, so a caller that changes it does not affect
                // later reads.
                return new List<int>(){ 1,2};
            }
        }
        public List<ControlProperties> ControlProperties
        {
            get
            {
                // Delegates to ControlsList, so each read also gets a fresh list.
                return ControlsList();
            }
        }
        public string ControlAssembly
        {
            get
            {
                return "";
            }
        }
        //Control Properties
        public List<ControlProperties> ControlsList()
        {
            var list = new List<ControlProperties>();
            ControlProperties prop;
            // The only configurable property is MaxLength, with an empty default value.
            prop = new ControlProperties() { PropertyName = "MaxLength", DefaultValue = "" }; list.Add(prop);
            return list;
        }
        public string ControlJson
        {
            // Always null, so callers reading ControlJson must handle a null value.
            get { return null; }
        }


    }
}
