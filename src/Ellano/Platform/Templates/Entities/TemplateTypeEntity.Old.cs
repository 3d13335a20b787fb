/*
 * Maps template type names onto GalmelioCommunications_TemplateTypes. The int key is supplied by
 * the caller rather than generated by the database.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Entities
{
    [Table("GalmelioCommunications_TemplateTypes"), Audit(false)]
    class TemplateTypeEntity : BaseEntity, IEntity<int>
    {
        /// <summary>
        /// DatabaseGeneratedOption.None means __Id must be set before insert, and the __IsIdentity
        /// override below reports the same to the base class.
        /// </summary>
        [Key, Column("TemplateTypeId"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int __Id { get; set; }
        [Required]
        public string TemplateTypeName { get; set; }

        public string __PkColumn { get { return "TemplateTypeId"; } }
        public string __TableName { get { return "GalmelioCommunications_TemplateTypes"; } }

        /// <summary>
        /// NotMapped stops this overridden property from being treated as a table column.
        /// </summary>
        [NotMapped]
        public override bool __IsIdentity { get { return false; } }
        public bool IsTransient() { throw new NotImplementedException(); }
    }
}
