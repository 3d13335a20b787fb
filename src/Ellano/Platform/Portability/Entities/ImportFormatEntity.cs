/*
 * Maps an import format: an integer key and a required name.
 */
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

// ncrunch: rdi off
namespace Ellano.Platform.Portability.Entities
{
    [Audit(false)]
    public class ImportFormatEntity : BaseEntity, IEntity<int>
    {
        #region __Generated

#pragma warning disable 1591, 0169, 0414, 0649

        /// <summary>
        /// Unlike the sibling entities, no Key, Column or Table attribute is set; the key column
        /// and table appear only in __PkColumn and __TableName.
        /// </summary>
        public int __Id { get; set; }
        [Required]
        public string ImportFormatName { get; set; }

        public string __PkColumn { get { return "ImportFormatId"; } }
        public string __TableName { get { return "EllanoPortable_ImportFormats"; } }

        #endregion
    }
}
