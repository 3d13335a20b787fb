namespace Ellano.Platform.Forms.Infos
{
    using System;
    using System.Collections.Generic;
    #region Sections

    /// <summary>
    /// Description of the Class Sections
    /// 
    /// </summary>
    [Serializable]
    public class Sections
    {



        #region Constructor
        /// <summary>
        /// One section of a form layout holding its fields. FormProperties is null unless assigned.
        /// </summary>
        public Sections() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For SectionId
        /// </summary>
        public long SectionId
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For SectionName
        /// </summary>
        public string SectionName
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For SectionType
        /// </summary>
        public string SectionType
        {
            get;
            set;
        }

        public bool EnableAutoCollapse
        {
            get;
            set;
        }

        public string ParentDivId
        {
            get;
            set;
        }

        public bool HideSection
        {
            get;
            set;
        }

        public bool HyperLinkSection
        {
            get;
            set;
        }

        /// <summary>
        /// Fields of this section in list order. It is null until set.
        /// </summary>
        public List<Properties> FormProperties
        {
            get;
            set;
        }
        #endregion

    }
    #endregion

    #region SectionPropertyForJson

    /// <summary>
    /// Description of the Class SectionPropertyForJson
    /// 
    /// </summary>
    [Serializable]
    public class SectionPropertyForJson
    {



        #region Constructor
        /// <summary>
        /// Section property with numeric layout values.
        /// </summary>
        public SectionPropertyForJson() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For SectionPropertyId
        /// </summary>
        public long SectionPropertyId
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For SectionId
        /// </summary>
        public long SectionId
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For SectionPropertyName
        /// </summary>
        public string SectionPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For GroupName
        /// </summary>
        public string GroupName
        {
            get;
            set;
        }

        /// <summary>
        /// An int here, while Sections.SectionType is a string.
        /// </summary>
        public int SectionType
        {
            get;
            set;
        }

        public int Width
        {
            get;
            set;
        }

        public int RowIndex
        {
            get;
            set;
        }

        #endregion

    }
    #endregion


}
