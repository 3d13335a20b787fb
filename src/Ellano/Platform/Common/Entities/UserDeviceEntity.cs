/*
 * Maps per-device records (EllanoId, device id and name, default flag, type, token, app id and
 * RefGuid) to the table named only through __TableName.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Common.Entities
{
    [Audit(false)]
    internal class UserDeviceEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        /// <summary>
        /// UserDeviceId is not generated by the database, so __Id must be set before insert.
        /// </summary>
        [Required]
        [Key, Column("UserDeviceId"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long __Id { get; set; }

        public string EllanoId { get; set; }
        public string DeviceUniqueId { get; set; }
        public string DeviceName { get; set; }
        /// <summary>
        /// IsDefault is a plain flag, and nothing in this class keeps it unique per EllanoId.
        /// </summary>
        public bool IsDefault { get; set; }
        public int DeviceTypeId { get; set; }
        public string Token { get; set; }
        public string AppId { get; set; }
        public string RefGuid { get; set; }

        public string __PkColumn => "UserDeviceId";

        public string __TableName => "EllanoCommon_UserDevices";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
