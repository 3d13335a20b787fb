/*
 * Maps a named app provider type row whose integer key is supplied by the caller rather than
 * generated by the database; both the DatabaseGenerated(None) attribute and __IsIdentity returning
 * false express this.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    [Serializable]
    [Table("EllanoNavigation_AppProviderTypes")]
    [Audit(false)]
    internal class AppProviderTypeEntity : BaseEntity, IEntity<int>
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None, an insert must set __Id itself, because the database
        /// does not fill it in.
        /// </summary>
        [Key]
        [Column("AppProviderTypeId")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int __Id { get; set; }

        [Required]
        public string AppProviderTypeName { get; set; }
        #region Enums

        public enum Property
        {
            AppProviderTypeId, UniqueId
        }

        #region IEntity

        public string __PkColumn
        {
            get
            {
                return "AppProviderTypeId";
            }
        }

        public string __TableName
        {
            get
            {
                return "EllanoNavigation_AppProviderTypes";
            }
        }

        #endregion
        /// <summary>
        /// NotMapped keeps this override out of the column mapping; false matches the non-generated
        /// key above.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity
        {
            get
            {
                return false;
            }
        }

        #region ITransient
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
        #endregion

        #endregion
    }
}
