using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Represents DefaultFilter entity
    /// </summary>
    [Audit(false)]
    internal class DefaultFilterEntity : BaseEntity, IEntity<long>
    {
        #region "Public Properties"

        /// <summary>
        /// Represents the column Identity
        /// </summary>
        [Key]
        [Column("DefaultFilterId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Represents the column InstalledAppId
        /// </summary>
        public long InstalledAppId { get; set; }

        /// <summary>
        /// Represents the column ReportId
        /// </summary>
        public long ReportId { get; set; }

        /// <summary>
        /// Represents the column UserId
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// Represents the column FilterId
        /// </summary>
        public long FilterId { get; set; }

        /// <summary>
        /// Represents the column Opt1
        /// </summary>
        public string Opt1 { get; set; }

        /// <summary>
        /// Represents the column Opt2
        /// </summary>
        public string Opt2 { get; set; }

        /// <summary>
        /// Represents the column Opt3
        /// </summary>
        public string Opt3 { get; set; }

        /// <summary>
        /// Represents the column Opt4
        /// </summary>
        public string Opt4 { get; set; }

        /// <summary>
        /// Represents the column Opt5
        /// </summary>
        public string Opt5 { get; set; }

        /// <summary>
        /// Represents the column Opt6
        /// </summary>
        public string Opt6 { get; set; }

        /// <summary>
        /// Represents the column Opt7
        /// </summary>
        public string Opt7 { get; set; }

        /// <summary>
        /// Represents the column Opt8
        /// </summary>
        public string Opt8 { get; set; }

        /// <summary>
        /// Represents the column Opt9
        /// </summary>
        public string Opt9 { get; set; }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Represents the PK column
        /// </summary>
        public string __PkColumn
        {
            // There is no Table attribute on this class, so this name and the Column attribute on
            // __Id are the only mapping shown for the table and key.
            get
            {
                return "DefaultFilterId";
            }
        }

        /// <summary>
        /// Represents the database table name
        /// </summary>
        public string __TableName
        {
            // The database table that holds each user's saved default filter values.
            get
            {
                return "ellanoanalytics_defaultfilters";
            }
        }
        #endregion
    }
}
