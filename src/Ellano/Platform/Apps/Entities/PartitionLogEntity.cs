using System;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    /// <summary>
    /// Log row recording which partition table was used for a document type, stored in
    /// Ellano_PartitionLog.
    /// </summary>
    public class PartitionLogEntity : BaseEntity, IEntity<long>
    {
        [System.ComponentModel.DataAnnotations.Key]
        [Column("PartitionLogId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public long DocTypeId { get; set; }

        /// <summary>
        /// PartitionId holds the id of a row in Ellano_Partitions.
        /// </summary>
        public long PartitionId { get; set; }

        public string PartitionTableName { get; set; }

        public string __PkColumn
        {
            get
            {
                return "PartitionLogId";
            }
        }

        public string __TableName
        {
            get
            {
                return "Ellano_PartitionLog";
            }
        }

        /// <summary>
        /// Returns true so BaseEntity treats PartitionLogId as a database-generated key.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity
        {
            get
            {
                return true;
            }
        }

        #region ITransient
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
