/*
 * Maps one row of the copy-item table to an entity keyed by a database-generated long, linking it
 * to a template id with a name and an item index.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Templates.Entities;

[Table("GalmelioCommunications_CopyItems")]
[Audit(false)]
internal class CopyItemEntity : BaseEntity, IEntity<long>
{
    #region Columns
    [Column("CopyItemId")]
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public long __Id { get; set; }

    [Required]
    public long TemplateId { get; set; }

    [Required]
    public string CopyItemName { get; set; }

    [Required]
    public int ItemIndex { get; set; }
    #endregion

    #region IEntity members
    /// <summary>
    /// This string repeats the Column name on __Id, so the two must be renamed together.
    /// </summary>
    public string __PkColumn { get { return "CopyItemId"; } }

    public string __TableName { get { return "GalmelioCommunications_CopyItems"; } }

    #endregion
}
