/*
 * Maps one row of EllanoPortable_PortabilityProviders. A row holds a provider's name, unique id
 * and description; the app, installed app, role setting and report it refers to; an execution
 * type; and a flat table name.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

// ncrunch: rdi off
namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_PortabilityProviders")]
    [Audit(false)]
    internal class PortabilityProviderEntity : BaseEntity, IEntity<long>
    {

        #region __Generated

#pragma warning disable 1591, 0169, 0414, 0649

        /// <summary>
        /// __Id is the identity key stored in PortabilityProviderId, the same column name that
        /// other entities use for their PortabilityProviderId fields.
        /// </summary>
        [Column("PortabilityProviderId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string PortabilityProviderName { get; set; }
        public string UniqueId { get; set; }
        public string Description { get; set; }
        public long AppId { get; set; }
        public long RoleSetting { get; set; }
        public long InstalledAppId { get; set; }
        public long ReportId { get; set; }
        public int ExecutionTypeId { get; set; }
        public string FlatTableName { get; set; }

        /// <summary>
        /// Keep equal to the attribute names above.
        /// </summary>
        public string __PkColumn { get { return "PortabilityProviderId"; } }
        public string __TableName { get { return "EllanoPortable_PortabilityProviders"; } }

        #endregion
    }
}
