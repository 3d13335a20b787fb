/*
 * Maps one template row to an entity keyed by an identity long, holding its provider id, name,
 * text, system flag and reference guid string, with optional image, file, data list, code and
 * series fields; ContactColumns adds metadata kept out of the mapping.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Templates.Entities;

[Table("GalmelioCommunications_Templates")]
[Audit(false)]
internal class TemplateEntity : BaseEntity, IEntity<long>
{
    #region Columns
    [Column("TemplateId")]
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public long __Id { get; set; }

    [Required]
    public long TemplateProviderId { get; set; }

    [Required]
    public string TemplateName { get; set; }

    [Required]
    public string TemplateText { get; set; }

    /// <summary>
    /// Required never fails on a bool or long, because these value types cannot be null, so false
    /// or 0 passes validation.
    /// </summary>
    [Required]
    public bool IsSystemDefined { get; set; }

    [Required]
    public string RefGuid { get; set; }

    public string TemplateImageUrl { get; set; }

    public int TemplateApplyType { get; set; }

    public string TemplateFileName { get; set; }

    public long DataListId { get; set; }

    public string Code { get; set; }

    public long SeriesId { get; set; }

    #endregion

    #region IEntity members
    public string __PkColumn { get { return "TemplateId"; } }

    public string __TableName { get { return "GalmelioCommunications_Templates"; } }

    /// <summary>
    /// NotMapped keeps this list out of the table; each read builds a new list holding only
    /// "CreatedBy", so a caller's changes are not seen by the next read.
    /// </summary>
    [NotMapped]
    public List<string> ContactColumns
    {
        get
        {
            return new List<string>() { "CreatedBy" };
        }
    }

    #endregion
}
