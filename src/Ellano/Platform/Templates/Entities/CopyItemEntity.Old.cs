/*
 * Maps a named, ordered copy item that belongs to a template onto the
 * GalmelioCommunications_CopyItems table, with auditing turned off.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Entities
{
    [Table("GalmelioCommunications_CopyItems"), Audit(false)]
    class CopyItemEntity : BaseEntity, IEntity<long>
    {
        [Column("CopyItemId"), Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public long TemplateId { get; set; }
        [Required]
        public string CopyItemName { get; set; }
        /// <summary>
        /// ItemIndex is required, but nothing here checks its order or uniqueness within a
        /// template.
        /// </summary>
        [Required]
        public int ItemIndex { get; set; }

        /// <summary>
        /// These names repeat the Column and Table attribute strings and must change together with
        /// them.
        /// </summary>
        public string __PkColumn { get { return "CopyItemId"; } }
        public string __TableName { get { return "GalmelioCommunications_CopyItems"; } }
        public bool IsTransient() { throw new NotImplementedException(); }
    }
}
