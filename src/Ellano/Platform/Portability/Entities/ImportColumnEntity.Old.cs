/*
 * Maps a row of EllanoPortable_ImportColumns, which ties a named import column to a form property,
 * a form and a portability provider, with optional custom JSON and a default value; auditing is
 * switched off.
 */
using Ellano.Platform.Data;
using static Ellano.Platform.Portability.Entities.ImportColumnEntity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_ImportColumns")]
    [Audit(false)]
    internal class ImportColumnEntity : BaseEntity, IEntity<long>, IEntity
    {
        #region Property

        /// <summary>
        /// The identity key is generated by the database and stored in column ImportColumnId, which
        /// matches the name __PkColumn gives through nameof.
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

        #endregion

        #region IEntity
        public string __PkColumn => nameof(ImportColumnId);
        public string __TableName => "EllanoPortable_ImportColumns";
        #endregion
    }
}
