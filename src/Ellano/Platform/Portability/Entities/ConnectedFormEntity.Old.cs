/*
 * Maps a row of EllanoPortable_ConnectedForms, which links a form to a portability provider at a
 * position given by Index; auditing is switched off for this entity.
 */
using Ellano.Platform.Data;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_ConnectedForms")]
    [Audit(false)]
    internal class ConnectedFormEntity : BaseEntity, IEntity<long>, IEntity
    {
        #region Properties

        /// <summary>
        /// The identity key is generated by the database and stored in column ConnectedFormId, the
        /// same name that __PkColumn returns through nameof.
        /// </summary>
        [Column("ConnectedFormId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public long ConnectedFormId { get; set; }
        public long FormId { get; set; }
        public long PortabilityProviderId { get; set; }
        public int Index { get; set; }
        #endregion

        #region IEntity
        public string __PkColumn => nameof(ConnectedFormId);
        public string __TableName => "EllanoPortable_ConnectedForms";
        #endregion
    }
}
