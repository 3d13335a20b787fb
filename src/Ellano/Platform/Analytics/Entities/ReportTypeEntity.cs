using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Report Type entity
    /// </summary>
    [Audit(false)]
    public class ReportTypeEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// column Identity
        /// </summary>
        public long __Id { get; set; }

        /// <summary>
        /// column ReportTypeValue
        /// </summary>
        public int ReportTypeValue { get; set; }

        /// <summary>
        /// column ReportTypeName
        /// </summary>
        public string ReportTypeName { get; set; }



        #endregion

        #region "Public Methods"

        /// <summary>
        /// database table name
        /// </summary>
        public string __TableName
        {
            // There is no Table attribute, so this name is the only table mapping shown.
            get
            {
                return "EllanoReports_ReportType";
            }
        }

        /// <summary>
        /// PK column
        /// </summary>
        public string __PkColumn
        {
            // There is no Column attribute, so the key column is named only here. ReportTypeValue,
            // not the id, is the number that other code stores.
            get
            {
                return "ReportTypeId";
            }
        }
        #endregion
    }
}
