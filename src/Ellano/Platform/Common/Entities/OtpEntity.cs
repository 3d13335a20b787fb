/*
 * Stores the EncrytedOtp string together with OtpValidateDate. The class has no Table attribute,
 * so __TableName gives the table name.
 */
using Ellano.Platform.Data;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Common.Entities
{
    [Audit(false)]
    internal class OtpEntity : BaseEntity, IEntity<long>, ICommonEntity
    {
        [Key, Column("OtpId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public string EncrytedOtp { get; set; }
        /// <summary>
        /// OtpValidateDate is not nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime OtpValidateDate { get; set; }

        public string __PkColumn => "OtpId";

        public string __TableName => "EllanoCommon_Otps";

        [NotMapped]
        public override bool __IsIdentity => true;
    }
}
