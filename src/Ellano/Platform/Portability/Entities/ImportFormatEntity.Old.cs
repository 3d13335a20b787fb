/*
 * Holds an import format's name under an int key; unlike the other portability entities it has no
 * Table, Key or Column attributes, so only __PkColumn and __TableName give its column and table
 * names.
 */
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;

namespace Ellano.Platform.Portability.Entities
{
    [Audit(false)]
    public class ImportFormatEntity : BaseEntity, IEntity<int>, IEntity
    {

        #region Properties
        public int __Id { get; set; }

        [Required]
        public string ImportFormatName { get; set; }
        #endregion
        #region IEntity
        public string __PkColumn => "ImportFormatId";
        public string __TableName => "EllanoPortable_ImportFormats";
        #endregion
    }

}
