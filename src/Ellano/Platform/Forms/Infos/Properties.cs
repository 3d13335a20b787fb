/*
 * Carries one form property as it sits inside a section of a form tree. It records which doc
 * property and control the property uses, how it is labelled, laid out and validated, and which
 * stages and roles include or exclude it. It has no table or query of its own; it is a plain
 * serializable object held in the FormProperties list of Sections. Nested lists hold its
 * Validations and PropertySettings, and Value holds an untyped current value.
 */
namespace Ellano.Platform.Forms.Infos
{
    using System;
    using System.Collections.Generic;



    #region Properties

    /// <summary>
    /// Description of the Class Properties
    /// 
    /// </summary>
    [Serializable]
    public class Properties
    {



        #region Constructor
        public Properties() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For FormPropertyId
        /// </summary>
        public long FormPropertyId
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For DocPropertyId
        /// </summary>
        public long DocPropertyId
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For ControlId
        /// </summary>
        public long ControlId
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For DocPropertyName
        /// </summary>
        public string DocPropertyName
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For FormPropertyName
        /// </summary>
        public string FormPropertyName
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For ControlName
        /// </summary>
        public string ControlName
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For ControlVariable
        /// </summary>
        public string ControlVariable
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For Control (i.e. JSUrl)
        /// </summary>
        public string ControlJsUrl
        {
            get;
            set;
        }

        public string DocTypeName
        {
            get;
            set;
        }

        public bool IsDefault
        {
            get;
            set;
        }

        public bool IsRequired
        {
            get;
            set;
        }

        public string LabelName
        {
            get;
            set;
        }

        public string Placeholder
        {
            get;
            set;
        }

        public int PropertyWidth
        {
            get;
            set;
        }

        public bool IsSwitch
        {
            get;
            set;
        }

        public long RowIndex
        {
            get;
            set;
        }

        public long SectionId
        {
            get;
            set;
        }

        public long DocTypeId
        {
            get;
            set;
        }

        public long DataTypeId
        {
            get;
            set;
        }

        public int Level
        {
            get;
            set;
        }

        public string DocTypeTableName
        {
            get;
            set;
        }

        public string SectionType
        {
            get;
            set;
        }

        public string PropertyType
        {
            get;
            set;
        }

        public string GroupName
        {
            get;
            set;
        }

        /// <summary>
        /// Stages, and likewise roles, are each kept as one string rather than a list, so any
        /// splitting into several values happens outside this class.
        /// </summary>
        public string IncludedStages
        {
            get;
            set;
        }

        public string ExcludedStages
        {
            get;
            set;
        }

        /// <summary>
        /// Null until assigned, as PropertySettings is; a null list and an empty list are different
        /// states to a reader.
        /// </summary>
        public List<Validation> Validations
        {
            get;
            set;
        }

        public List<PropertySettingForJson> PropertySettings
        {
            get;
            set;
        }

        public string ControlJsonText
        {
            get;
            set;
        }

        public string IncludedRoles
        {
            get;
            set;
        }

        public string ExcludedRoles
        {
            get;
            set;
        }

        public string SettingPageUrl
        {
            get;
            set;
        }

        public string SettingJsVariableName
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as object, so a number, text or any other value can be stored here, and readers
        /// must cast or convert it.
        /// </summary>
        public Object Value
        {
            get;
            set;
        }

        public bool IsStaticControl
        {
            get;
            set;
        }

        public long ParentFormPropertyId
        {
            get;
            set;
        }

        /// <summary>
        /// IsHelp, HelpText and HelpDisplayType are independent values; nothing here requires
        /// HelpText to be set when IsHelp is true.
        /// </summary>
        public bool IsHelp
        {
            get;
            set;
        }

        public string HelpText
        {
            get;
            set;
        }

        public int HelpDisplayType
        {
            get;
            set;
        }


        public string ValidationMessage
        {
            get;
            set;
        }
        #endregion

    }
    #endregion


}
