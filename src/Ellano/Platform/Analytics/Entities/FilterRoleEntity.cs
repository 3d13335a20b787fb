using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents FilterRole entity 
    /// </summary>
    [Audit(false)]
    public class FilterRoleEntity : BaseEntity, IEntity<long>
    {
        #region Public Properties

        /// <summary>
        /// Represents the FilterRoleId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public long __Id { get; set; }

        /// <summary>
        /// Represents the RoleId
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public long RoleId { get; set; }

        /// <summary>
        /// Represents the Filter_Id
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        [Required()]
        public long Filter_Id { get; set; }

        /// <summary>
        /// Represents the ViewFilter
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool ViewFilter { get; set; }

        /// <summary>
        /// Represents the ChangeFilter
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool ChangeFilter { get; set; }

        /// <summary>
        /// Represents the ExcludeViewFilter
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool ExcludeViewFilter { get; set; }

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
            // There is no Column attribute, so this is the only place the key column name appears.
            get
            {
                return "FilterRoleId";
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
                return "ellanoanalytics_filterroles";
            }
        }
        #endregion
    }
}
