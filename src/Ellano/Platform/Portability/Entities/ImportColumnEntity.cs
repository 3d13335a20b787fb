/*
 * Maps one row of EllanoPortable_ImportColumns. Each row records a named import column against a
 * form property, a form and a portability provider, with optional custom JSON and a default value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

// ncrunch: rdi off
namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_ImportColumns")]
    [Audit(false)]
    internal class ImportColumnEntity : BaseEntity, IEntity<long>
    {

        #region __Generated

#pragma warning disable 1591, 0169, 0414, 0649

        /// <summary>
        /// The identity key __Id is read and written through the ImportColumnId column.
        /// </summary>
        [Column("ImportColumnId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public long ImportColumnId { get; set; }
        public string ColumnName { get; set; }
        public long FormPropertyId { get; set; }
        public long FormId { get; set; }
        public string UniqueId { get; set; }
        public long PortabilityProviderId { get; set; }
        public string CustomJson { get; set; }
        public string DefaultValue { get; set; }
        public bool IsDefault { get; set; }

        /// <summary>
        /// Must stay equal to the Column and Table attribute names above.
        /// </summary>
        public string __PkColumn { get { return "ImportColumnId"; } }
        public string __TableName { get { return "EllanoPortable_ImportColumns"; } }

        #endregion
    }
}
