/*
 * Maps one saved search template in IxreMexNavigation_SearchTemplates: its name, the installed
 * page it belongs to, Roles and Users held as strings, and the template text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("IxreMexNavigation_SearchTemplates")]
    [Serializable]
    [Audit(false)]
    internal class SearchTemplateEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id reads column SearchTemplateId as a computed value, and its private setter keeps
        /// code outside the class from assigning it.
        /// </summary>
        [Column("SearchTemplateId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public long __Id { get; private set; }
        /// <summary>
        /// TbId carries the Key attribute and is identity-generated on insert, so it, not __Id, is
        /// what the mapping uses to identify a row.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long TbId { get; set; }
        /// <summary>
        /// With its default settings, Required on a string rejects both null and the empty string
        /// during validation, and the same holds for Roles, Users and TemplateText.
        /// </summary>
        [Required]
        public string SearchTemplateName { get; set; }
        [Required]
        public int InstalledPageId { get; set; }
        [Required]
        public string Roles { get; set; }
        [Required]
        public string Users { get; set; }
        [Required]
        public string TemplateText { get; set; }

        public string __PkColumn => "SearchTemplateId";
        public string __TableName => "IxreMexNavigation_SearchTemplates";
    }
}
