/*
 * Carries a form's settings and all its related records as one object. It holds header fields such
 * as ids, names, script locations and success messages, plus lists of properties, document types
 * and relations, validations, stages, subforms, action providers, default property settings, sync
 * settings and contact columns. It has no query or behavior of its own; callers fill and read it
 * as a unit.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Apps.Infos;
namespace Ellano.Platform.Forms.Infos
{
   
    /// <summary>
    ///Saving Object
    /// </summary>
    public class FormSaveObject
    {
        /// <summary>
        ///  Gets the FormId
        /// </summary>
        public long FormId { get; set; }

        /// <summary>
        ///  Gets the FormName
        /// </summary>
        public string FormName { get; set; }

        /// <summary>
        ///  Gets the DocTypeId
        /// </summary>
        public long DocTypeId { get; set; }

        /// <summary>
        ///  Gets the DocTypeName
        /// </summary>
        public string DocTypeName{ get; set; }

        /// <summary>
        ///  Gets the PrimaryKeyColumn
        /// </summary>
        public string PrimaryKeyColumn{ get; set; }

        public string ControlName {get;set;}

        /// <summary>
        ///  Gets the FormType
        /// </summary>
        public short FormTypeId{ get; set; }
    

        /// <summary>
        ///  Gets the Form Unique ID
        /// </summary>
        public string FormUniqueId{ get; set; }

        public string JsUrl{ get; set; }

        public string JsText{ get; set; }

        public string FormJsVariableName{ get; set; }

         public string DefaultJsUrl{ get; set; }

        public string SuccessMessage { get; set; }

        public string EditFormSuccessMessage { get; set; }

        public long FormInstalledAppId { get; set; }
        
        /// <summary>
        /// None of the list properties has an initializer, so each stays null until assigned and
        /// readers must check before iterating.
        /// </summary>
        public List<AppSyncSettings> SyncSettings { get; set; }
        
        public List<SimpleFormProperty> FormProperties { get; set; }

        public List<AppDoctype> AppDoctypes { get; set; }

        public List<DocTypeRelation> DocTypeRelations { get; set; }

        public List<FormValidation> FormValidations { get; set; }

        public List<Validation> BasicValidations { get; set; }

        public List<Stage> Stages { get; set; }

        public List<SubForm> SubFormObject { get; set; }

        public List<FormActionProvider> FormActionProviders { get; set; }

        public List<PropertySetting> DefaultEntryPropSetting { get; set; }

        /// <summary>
        /// A single object rather than a list, and it also starts null.
        /// </summary>
        public SeriesSetting SeriesSettings { get; set; }

        public List<DocProperty> ContactColumns { get; set; }


    }
}
