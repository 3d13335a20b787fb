/*
 * Maps a named partition that covers the span from FromDate to ToDate and carries a RefId value.
 * Its long key is generated by the database.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection.Metadata.Ecma335;
using System.Runtime.CompilerServices;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    /// <summary>
    /// Date range partition stored in Ellano_Partitions; the table comes from __TableName, as the
    /// class has no Table attribute.
    /// </summary>
    public class PartitionEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// Key is fully qualified because System.ComponentModel.DataAnnotations is not imported
        /// here; the column is PartitionId, matching __PkColumn.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [Column("PartitionId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public long RefId { get; set; }

        public string PartitionName { get; set; }

        public string __PkColumn
        {
            get
            {
                return "PartitionId";
            }
        }

        public string __TableName
        {
            get
            {
                return "Ellano_Partitions";
            }
        }

        /// <summary>
        /// Returns true to agree with the Identity option on __Id; NotMapped keeps this property
        /// from being treated as a column.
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
