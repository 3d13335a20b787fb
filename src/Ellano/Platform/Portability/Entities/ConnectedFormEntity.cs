/*
 * Maps one row of EllanoPortable_ConnectedForms, pairing a form with a portability provider at a
 * given Index.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

// ncrunch: rdi off
namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_ConnectedForms")]
    [Audit(false)]
    internal class ConnectedFormEntity : BaseEntity, IEntity<long>
    {

        #region __Generated

#pragma warning disable 1591, 0169, 0414, 0649

        /// <summary>
        /// __Id is the database-generated identity key, stored in the ConnectedFormId column.
        /// </summary>
        [Column("ConnectedFormId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public long ConnectedFormId { get; set; }
        public long FormId { get; set; }
        public long PortabilityProviderId { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// These strings repeat the key column and table names from the attributes above, so rename
        /// both together.
        /// </summary>
        public string __PkColumn { get { return "ConnectedFormId"; } }
        public string __TableName { get { return "EllanoPortable_ConnectedForms"; } }
        #endregion
    }
}
