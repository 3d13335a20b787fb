/*
 * Database entity for one format of a series in Ellano_SeriesFormats, tied to its series by
 * SeriesId and holding the starting number, number size, prefix, a nullable last number and a
 * from/to date range.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Series.Entities
{
    [AuditAttribute(false)]
    class SeriesFormatEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// Identity column SeriesFormatId, set by the database on insert; until then it stays zero.
        /// </summary>
        [Key]
        [Column("SeriesFormatId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public string SeriesFormat { get; set; }
        [Required]
        public long SeriesId { get; set; }
        [Required]
        public int StartingNumber { get; set; }
        [Required]
        public int NumberSize { get; set; }
        /// <summary>
        /// Nullable, so a format with no last number stores null, kept apart from zero.
        /// </summary>
        public int? LastNumber { get; set; }
        [Required]
        public string NumberPrefix { get; set; }
        /// <summary>
        /// Both dates are required and non-nullable; IsToDateUndefined sits beside ToDate as a
        /// separate flag, since ToDate cannot be null.
        /// </summary>
        [Required]
        public DateTime FromDate { get; set; }
        [Required]
        public DateTime ToDate { get; set; }
        public bool IsToDateUndefined { get; set; }

        /// <summary>
        /// NotMapped keeps these name properties out of the column mapping, unlike SeriesEntity,
        /// where they carry no attribute.
        /// </summary>
        [NotMapped]
        public string __PkColumn
        {
            get
            {
                return "SeriesFormatId";
            }
        }
        [NotMapped]
        public string __TableName
        {
            get
            {
                return "Ellano_SeriesFormats";
            }
        }

        public bool IsTransient()
        {
            throw new System.NotImplementedException();
        }
    }
}
