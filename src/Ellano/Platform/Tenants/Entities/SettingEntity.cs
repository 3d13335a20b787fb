/*
 * Stores one named setting value per row in Ellano_Settings, with a culture code id, two GUID
 * strings and a branch id, under a long SettingId the database generates on insert. __PkColumn and
 * __TableName repeat the names given in the attributes.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Tenants.Entities
{
    [Serializable]
    [System.ComponentModel.DataAnnotations.Schema.Table("Ellano_Settings")]
    [Audit(false)]
    internal class SettingEntity : BaseEntity, IEntity<long>
    {
        [Key()]
        [Column("SettingId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public string SettingName { get; set; }

        public string SettingValue { get; set; }

        public int CultureCodeId { get; set; }

        public string RefGuid { get; set; }

        public string UpdateGuid { get; set; }

        public long BranchId { get; set; }

        public string __PkColumn => "SettingId";

        public string __TableName => "Ellano_Settings";
    }
}
