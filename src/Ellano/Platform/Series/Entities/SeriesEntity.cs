/*
 * Database entity for a numbering series in table Ellano_Series, marked with
 * AuditAttribute(false), holding its name, app key, installed app and numbering flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Series.Entities
{
    [AuditAttribute(false)]
    class SeriesEntity : BaseEntity, IEntity<long>
    {

        /// <summary>
        /// Maps to column SeriesId and is filled by the database identity on insert, so a new
        /// entity keeps zero until saved.
        /// </summary>
        [Key]
        [Column("SeriesId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Required on the long AppKeyId can never fail, since a long is never null; an AppKeyId of
        /// zero passes.
        /// </summary>
        [Required]
        public string SeriesName { get; set; }
        [Required]
        public long AppKeyId { get; set; }
        public string Description { get; set; }
        public long InstalledAppId { get; set; }
        public bool ManualNumbering { get; set; }
        public bool IsRandom { get; set; }
        public int SeriesType { get; set; }

        public string Companies { get;  set; }
        public string Branches { get;  set; }




        /// <summary>
        /// Must name the same column as the Column attribute on __Id.
        /// </summary>
        public string __PkColumn
        {
            get
            {
                return "SeriesId";
            }
        }
        public string __TableName
        {
            get
            {
                return "Ellano_Series";
            }
        }

        public bool IsTransient()
        {
            throw new System.NotImplementedException();
        }
    }
}
