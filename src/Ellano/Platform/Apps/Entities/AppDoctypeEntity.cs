/*
 * Maps a link between an installed app and a document type, with an order index, a default flag,
 * and an optional view name and reference column. The key is an identity value that the database
 * generates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    [Serializable]
    [Table("ellano_appdoctypes")]
    [Audit(false)]
    internal class AppDoctypeEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The Column attribute and __PkColumn name the same column, so renaming it means changing
        /// both.
        /// </summary>
        [Column("AppDoctypeid")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public long Appdoctypeid { get; set; }

        [Required]
        public long InstalledAppId { get; set; }

        [Required]
        public long Doctypeid { get; set; }

        [Required]
        public int Index { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// ViewName and RefColumn carry no Required attribute, so they may be left null.
        /// </summary>
        public string ViewName { get; set; }

        public string RefColumn { get; set; }
        #region Enums

        public enum Property
        {
            Appdoctypeid, InstalledAppId, Doctypeid, index
        }

        #region IEntity

        public string __PkColumn
        {
            get
            {
                return "AppDoctypeid";
            }
        }

        public string __TableName
        {
            get
            {
                return "ellano_appdoctypes";
            }
        }

        #endregion

        #region ITransient
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
        #endregion

        #endregion
    }
}
