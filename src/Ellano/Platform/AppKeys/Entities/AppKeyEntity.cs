/*
 * Maps one row of the Ellano_AppKeys table for saving; AppKeyManager builds it with only UniqueId
 * set and __IsNewEntity true, then passes it to the repository.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.AppKeys.Entities
{
    [Serializable]
    [Table("Ellano_AppKeys")]
    [Audit(false)]
    internal class AppKeyEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The database assigns AppKeyId as an identity, so new entities leave __Id unset.
        /// </summary>
        [Key]
        [Column("AppKeyId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        
        public long __Id { get; set; }

        [Required]
        public string UniqueId { get; set; }
        public bool IsDisableBranch { get; set; }
        public bool IsDisableLob { get; set; }

        /// <summary>
        /// Returns the same column name as the Column attribute on __Id; keep the two in step.
        /// </summary>
        public string __PkColumn
        {
            get
            {
                return "AppKeyId";
            }
        }

        public string __TableName
        {
            get
            {
                return "Ellano_AppKeys";
            }
        }

        public bool IsTransient()
        {
            return false;
        }
    }
}
