/*
 * Bundles what a widget needs for display: template text, a script or script path, data of any
 * type, the installed app with its configurations and stages, counts keyed by name, owner and
 * manager flags, a lock flag and an edit permission string. ToString turns the whole object into
 * JSON with System.Text.Json. Every public property, and the objects it refers to, goes into that
 * text.
 */
using System.Collections.Generic;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Platform.Apps.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class DefaultWidget
    {
        /// <summary>
        /// Typed as object. System.Text.Json writes an object-typed property using the runtime
        /// type's public members, so whatever is stored here shapes the JSON.
        /// </summary>
        object _data;
        private string _templateText;
        private string _Js;
        private string _JsFilePath;
        private bool _IsOwner;
        private bool _IsManager;
        private List<Apps.Infos.AppConfiguration> _AppConfigurations;
        private List<Apps.Infos.Stage> _Stages;
        
        private Apps.Infos.InstalledApp _InstalledApp;
        /// <summary>
        /// A string key maps to an int value. It serializes as one JSON object with one member per
        /// key.
        /// </summary>
        private Dictionary<string, int> _Status;
        public DefaultWidget()
        {
        }

        public string TemplateText
        {
            get
            {
                return _templateText;
            }
            set
            {
                _templateText = value;
            }
        }

        public string Js
        {
            get
            {
                return _Js;
            }
            set
            {
                _Js = value;
            }
        }
        public bool IsOwner
        {
            get
            {
                return _IsOwner;
            }
            set
            {
                _IsOwner = value;
            }
        }
        public bool IsManager
        {
            get
            {
                return _IsManager;
            }
            set
            {
                _IsManager = value;
            }
        }
        public object Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
        public string JsFilePath
        {
            get
            {
                return _JsFilePath;
            }
            set
            {
                _JsFilePath = value;
            }
        }
        public List<Apps.Infos.AppConfiguration> AppConfigurations
        {
            get
            {
                return _AppConfigurations;
            }
            set
            {
                _AppConfigurations = value;
            }
        }
        public List<Apps.Infos.Stage> Stages
        {
            get
            {
                return _Stages;
            }
            set
            {
                _Stages = value;
            }
        }
        public Apps.Infos.InstalledApp InstalledApp
        {
            get
            {
                return _InstalledApp;
            }
            set
            {
                _InstalledApp = value;
            }
        }
        public Dictionary<string,int> Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        /// <summary>
        /// This is a public property despite the leading underscore. ToString therefore writes it
        /// under the name _IsSystemLock.
        /// </summary>
        public bool _IsSystemLock { get; set; }
        public string EditScreenPermission { get; set; }

        /// <summary>
        /// Uses the default serializer options. Only public properties are written, the private
        /// fields behind them are not, and names keep their C# casing. A reference cycle among the
        /// assigned objects makes Serialize throw.
        /// </summary>
        public override string ToString()
        {
            return System.Text.Json.JsonSerializer.Serialize(this);
        }
    }
}
