/*
 * Maps a portability provider in EllanoPortable_PortabilityProviders: its name, unique id and
 * description, the app, installed app and report ids it links to, an execution type id and a flat
 * table name.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Portability.Entities
{
    [Table("EllanoPortable_PortabilityProviders")]
    [Audit(false)]
    internal class PortabilityProviderEntity : BaseEntity, IEntity<long>, IEntity
    {
        #region Properties

        /// <summary>
        /// The identity key is generated by the database and stored in column
        /// PortabilityProviderId, the same name __PkColumn returns.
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
        #endregion

        #region IEntity
        public string __PkColumn => "PortabilityProviderId";
        public string __TableName => "EllanoPortable_PortabilityProviders";
        #endregion
    }
}
