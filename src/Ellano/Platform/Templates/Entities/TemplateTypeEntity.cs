/*
 * Maps each template type to a table row whose integer key the caller must set before saving,
 * since the database does not generate it.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Templates.Entities;

[Table("GalmelioCommunications_TemplateTypes")]
[Audit(false)]
internal class TemplateTypeEntity : BaseEntity, IEntity<int>
{
    #region Columns
    /// <summary>
    /// The column and table names are repeated as plain strings in __PkColumn and __TableName, so
    /// renaming either means changing both places.
    /// </summary>
    [Key]
    [Column("TemplateTypeId")]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public int __Id { get; set; }

    [Required]
    public string TemplateTypeName { get; set; }

    #endregion

    #region IEntity members

    public string __PkColumn { get { return "TemplateTypeId"; } }

    public string __TableName { get { return "GalmelioCommunications_TemplateTypes"; } }

    /// <summary>
    /// Returns false to agree with DatabaseGeneratedOption.None, so the key is treated as supplied
    /// rather than generated.
    /// </summary>
    [NotMapped]
    public override bool __IsIdentity
    {
        get
        {
            return false;
        }
    }

    #endregion
}
