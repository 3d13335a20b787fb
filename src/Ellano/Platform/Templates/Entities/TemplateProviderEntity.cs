/*
 * Maps one template-provider row to an entity with an identity long key where only
 * TemplateProviderName is required; the other strings may stay null and the value-type fields
 * default to 0 or false.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Templates.Entities;

[Table("GalmelioCommunications_TemplateProviders")]
[Audit(false)]
internal class TemplateProviderEntity : BaseEntity, IEntity<long>
{
    #region Columns
    [Column("TemplateProviderId")]
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public long __Id { get; set; }

    public string ProviderClass { get; set; }

    public string Notes { get; set; }

    public string Code { get; set; }

    public string SystemName { get; set; }

    [Required]
    public string TemplateProviderName { get; set; }

    public string GroupName { get; set; }

    public string ViewName { get; set; }

    public long SeriesId { get; set; }

    public string AppProviderId { get; set; }

    public bool IsSystemGenerated { get; set; }

    public long InstalledAppId { get; set; }

    public string AppProviderId_text { get; set; }

    #endregion

    #region IEntity members
    /// <summary>
    /// This string repeats the Column name on __Id, and the table name below repeats the Table
    /// attribute, so a rename must change both places.
    /// </summary>
    public string __PkColumn { get { return "TemplateProviderId"; } }

    public string __TableName { get { return "GalmelioCommunications_TemplateProviders"; } }

    [NotMapped]
    public List<string> ContactColumns
    {
        get
        {
            // A new list is built on every read, so callers may change it without affecting later
            // reads.
            return new List<string>() { "CreatedBy" };
        }
    }

    #endregion
}
