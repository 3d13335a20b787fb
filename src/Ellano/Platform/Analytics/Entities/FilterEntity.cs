using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents Filter entity 
    /// </summary>
    [Audit(false)]
    public class FilterEntity : BaseEntity, IEntity<long>
    {
        #region Public Properties

        /// <summary>
        /// Represents the FilterId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public long __Id { get; set; }

        /// <summary>
        /// Represents the FilterName
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public string FilterName { get; set; }

		/// <summary>
		/// Represents the IconUrl
		/// </summary>
		/// <value></value>
		/// <returns></returns>
		/// <remarks></remarks>
        public string IconUrl { get; set; }
		
        /// <summary>
        /// Represents the DefaultIndex
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public int DefaultIndex { get; set; }

        /// <summary>
        /// Represents the ShortCode
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public string ShortCode { get; set; }

        /// <summary>
        /// Represents the RefGuid
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public string RefGuid { get; set; }

        /// <summary>
        /// Represents the RefId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public long RefId { get; set; }

        /// <summary>
        /// Represents the SystemGenerated
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public bool SystemGenerated { get; set; }

        /// <summary>
        /// Represents the IncludedRoles
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string IncludedRoles { get; set; }

        /// <summary>
        /// Represents the Description
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string Description { get; set; }

        /// <summary>
        /// Represents the ViewAll
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool ViewAll { get; set; }

        /// <summary>
        /// Represents the ChangeAll
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool ChangeAll { get; set; }

        /// <summary>
        /// Represents the ExcludedRoles
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string ExcludedRoles { get; set; }

        /// <summary>
        /// Represents the IsDefault
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Represents the AppliedForGuid
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public string AppliedForGuid { get; set; }

        /// <summary>
        /// Represents the SortTypeId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public int SortTypeId { get; set; }

        /// <summary>
        /// Represents the ReportId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public long ReportId { get; set; }

        /// <summary>
        /// IsStage marks a row that belongs to the staged copy of the filter. It is kept apart from
        /// the live rows.
        /// </summary>
        public bool IsStage { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// PK Column name
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string __PkColumn
        {
            // There is no Column attribute here, so the key is mapped only through this name.
            get
            {
                return "FilterId";
            }
        }

        /// <summary>
        /// Table Name in Database
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string __TableName
        {
            // There is no Table attribute on this class, so this name is the only table mapping
            // shown.
            get
            {
                return "ellanoanalytics_filters";
            }
        }

        /// <summary>
        /// Ovverride the IsTransient method
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsTransient()
        {
            // Always reports the entity as not transient, whatever the value of __Id. Code that
            // checks this will not treat a zero id as a new row.
            return false;

        }
        #endregion
    }
}
