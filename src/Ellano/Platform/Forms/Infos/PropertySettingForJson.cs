namespace Ellano.Platform.Forms.Infos
{
    using System;

    #region PropertySettingForJson

    /// <summary>
    /// Description of the Class PropertySettingForJson
    /// 
    /// </summary>
    [Serializable]
    public class PropertySettingForJson
    {

        #region Constructor
        /// <summary>
        /// Name and value of one control setting. Both are strings, so any typed setting is carried
        /// as text.
        /// </summary>
        public PropertySettingForJson() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For PropertySettingId
        /// </summary>
        public long PropertySettingId
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ControlPropertyId
        /// </summary>
        public long ControlPropertyId
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ControlPropertyName
        /// </summary>
        public string ControlPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ControlPropertyValue
        /// </summary>
        public string ControlPropertyValue
        {
            get;
            set;
        }

        #endregion

    }
    #endregion


}
