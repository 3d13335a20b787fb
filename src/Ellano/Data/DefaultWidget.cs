/*
 * Holds the inputs for rendering a default widget: template text, script text or a script file
 * path, owner and manager flags, free-form data, app configurations and stages. It is a plain
 * mutable container with no checks. ToString turns it into JSON with the default System.Text.Json
 * options, so properties keep their declared names.
 */
using System.Collections.Generic;
using System.Text.Json;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Data
{
    public class DefaultWidget
    {
        private object _data;
        private string _templateText;

        private string _Js;

        private string _JsFilePath;

        private bool _IsOwner;
        private bool _IsManager;

        private List<AppConfiguration> _AppConfigurations;

        private List<Stage> _Stages;

        public DefaultWidget()
        {
        }

        public string TemplateText { get => _templateText; set => _templateText = value; }
        public string Js { get => _Js; set => _Js = value; }
        public bool IsOwner { get => _IsOwner; set => _IsOwner = value; }
        public bool IsManager { get => _IsManager; set => _IsManager = value; }
        /// <summary>
        /// Because this is typed object, System.Text.Json writes the properties of whatever runtime
        /// value is stored here.
        /// </summary>
        public object Data { get => _data; set => _data = value; }
        public string JsFilePath { get => _JsFilePath; set => _JsFilePath = value; }

        public List<AppConfiguration> AppConfigurations { get => _AppConfigurations; set => _AppConfigurations = value; }
        public List<Stage> Stages { get => _Stages; set => _Stages = value; }

        public override string ToString()
        {
            // Serializes against DefaultWidget, so properties added only in a subclass are left
            // out.
            return JsonSerializer.Serialize(this);
        }

    }
}
