/*
 * Describes how one child form is placed under a parent form, with the relation property, button
 * name, grid and list settings, and stored HTML and JSON text. It has no behaviour; the data layer
 * moves it through the IEntity<Int64> members.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Links a child form under a parent form, stored in ellanoforms_subforms keyed by SubFormId.
    /// Not audited.
    /// </summary>
    [Audit(false)]
    public class SubFormEntity : BaseEntity, IEntity<Int64>
    {
        #region  Derived Properties
        public Int64 __Id { get; set; }
        public string SubFormName { get; set; }
        /// <summary>
        /// ParentFormId and ChildFormId use the same Int64 type as FormEntity.__Id, and both
        /// default to 0 on a new instance.
        /// </summary>
        public Int64 ParentFormId { get; set; }
        public Int64 ChildFormId { get; set; }
        public Int64 InstalledAppId { get; set; }
        public Int64 RelationPropertyId { get; set; }
        public bool EnableSubFormSettings { get; set; }
        public bool EnableListFormSettings { get; set; }
        public string ButtonName { get; set; }
        public Int64 FormPropertyId { get; set; }
        public bool IsGridView { get; set; }
        /// <summary>
        /// Raw JSON text that is not parsed here.
        /// </summary>
        public string SubFormPropertiesListJson { get; set; }
        public string TemplateHtml { get; set; }

        #endregion
        #region Abstract Class Implementation
        public string __TableName => "ellanoforms_subforms";
        public string __PkColumn => "SubFormId";


        #endregion

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
