/*
 * Maps one row of the print-provider table to an entity with an identity long key, a required
 * name, a class string, a unique key and an integer type id.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Templates.Entities;

[Table("Ellano_PrintProviders")]
[Audit(false)]
internal class PrintProviderEntity : BaseEntity, IEntity<long>
{
    #region Columns
    [Column("PrintProviderId")]
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public long __Id { get; set; }

    [Required]
    public string ProviderName { get; set; }

    [Required]
    public string ProviderClass { get; set; }

    [Required]
    public string UniqueKey { get; set; }

    /// <summary>
    /// Not marked Required; as a non-nullable int it reads 0 when no value has been set.
    /// </summary>
    public int PrintProviderTypeId { get; set; }

    #endregion

    #region IEntity members
    public string __PkColumn { get { return "PrintProviderId"; } }

    public string __TableName { get { return "Ellano_PrintProviders"; } }

    #endregion
}
