using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents FilterOption entity 
    /// </summary>
    [Audit(false)]
    [Serializable]
    public class FilterOptionEntity : BaseEntity, IEntity<long>
    {
        #region Public Properties

        /// <summary>
        /// Represents the FilterOptionId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public long __Id { get; set; }

        /// <summary>
        /// Represents the FilterId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public long FilterId { get; set; }

        /// <summary>
        /// Represents the OptionName
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public string OptionName { get; set; }

        /// <summary>
        /// Represents the ExpOptId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public int ExpOptId { get; set; }

        /// <summary>
        /// Represents the OptionValue1
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public string OptionValue1 { get; set; }

        /// <summary>
        /// Represents the OptionValue2
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string OptionValue2 { get; set; }

        /// <summary>
        /// IsStage marks an option that belongs to the staged copy of its filter.
        /// </summary>
        public bool IsStage { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Table Name in Database
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string __TableName
        {
            // There is no Table attribute, so this name is the only table mapping shown.
            get
            {
                return "ellanoanalytics_filteroptions";
            }
        }
        /// <summary>
        /// PK Column name
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string __PkColumn
        {
            // There is no Column attribute, so the key column is named only here.
            get
            {
                return "FilterOptionId";
            }
        }

        /// <summary>
        /// Ovverride the IsTransient method
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsTransient()
        {
            // Always returns false, so a zero __Id still counts as a persisted option.
            return false;

        }
        #endregion
    }
}
