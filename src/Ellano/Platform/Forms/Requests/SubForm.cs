/*
 * Links a child form to a parent form as a sub-form within an installed app, naming the relating
 * property, the button and the list or grid display options. Beyond these columns it can also
 * carry an exported form, an app, a list of form infos, the sub-form properties as a JSON string
 * and template HTML.
 */
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Requests
{
    public class SubForm : BaseRequest
    {

        #region Table Properties

        public long SubFormId { get; set; }

        public string SubFormName { get; set; }

        public string FormUniqueId { get; set; }

        public long ParentFormId { get; set; }

        public long InstalledAppId { get; set; }

        public long ChildFormId { get; set; }

        public string ChildFormName { get; set; }

        /// <summary>
        /// The relation property is given by name here and by id below.
        /// </summary>
        public string RelationPropertyName { get; set; }

        public long RelationPropertyId { get; set; }

        public bool EnableSubFormSettings { get; set; }
        public bool EnableListFormSettings { get; set; }
        public string ButtonName { get; set; }
        public string ParentFormUniqueId { get; set; }
        public string ChildFormUniqueId { get; set; }

        public string Installedappuniqueid { get; set; }

        #endregion
        public FormExport FormRequest { get; set; }
        public App AppRequest { get; set; }
        public List<Infos.Form> FormInfo { get; set; }
        public bool IsGridView { get; set; }
        /// <summary>
        /// The sub-form's property list travels as serialized JSON text, not as objects.
        /// </summary>
        public string SubFormPropertiesListJson { get; set; }
    public long FormPropertyId { get; set; }

    public string FormPropertyName { get; set; }

    public string TemplateHtml { get; set; }
  }
}
