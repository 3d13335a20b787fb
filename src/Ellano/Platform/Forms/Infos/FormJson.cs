/*
 * Holds a form's identity, its script settings and its Sections list as a plain serializable
 * object, with no table, query or sort of its own, unlike Form. Each Sections entry carries its
 * own FormProperties list of Properties, so a FormJson is the root of a tree that runs from form
 * to section to property.
 */
namespace Ellano.Platform.Forms.Infos
{
    using System;
    using System.Collections.Generic;

    #region FormJson

    /// <summary>
    /// Description of the Class FormJson
    /// 
    /// </summary>
    [Serializable]
    public class FormJson
    {

        #region Constructor
        public FormJson() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For FormId
        /// </summary>
        public long FormId
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For FormName
        /// </summary>
        public string FormName
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For DocTypeId
        /// </summary>
        public long DocTypeId
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For FormTypeId
        /// </summary>
        public short FormTypeId
        {
            get;
            set;
        }



        public string FormUniqueId
        {
            get;
            set;
        }

        public string JsUrl
        {
            get;
            set;
        }

        public string JsText
        {
            get;
            set;
        }

        public string FormJsVariableName
        {
            get;
            set;
        }

        public string DefaultJsUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Null until assigned, because the constructor sets nothing, so a reader must allow for
        /// null as well as an empty list.
        /// </summary>
        public List<Sections> Sections
        {
            get;
            set;
        }
        #endregion

    }
    #endregion


}
