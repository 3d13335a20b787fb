/*
 * Attaches an action provider to a doc property within an installed app, stored in
 * ellano_docpropertyactionproviders. It is the only entity here that also carries data annotation
 * mapping: [Table] and [Column] use the same lower-case names that __TableName and __PkColumn
 * return, [Key] marks __Id as the key, and [DatabaseGenerated(Identity)] lets the database assign
 * __Id on insert.
 */
using Ellano.Platform.Data;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Forms.Entities
{
    [Table("ellano_docpropertyactionproviders")]
    [Serializable]
    [Audit(false)]
    public class DocPropertyActionProviderEntity: BaseEntity, IEntity<long>, IEntity
    {
        [Column("docpropertyactionproviderid")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        //Properties
        public long InstalledAppId { get; set; }

        public long DocPropertyId { get; set; }

        public long ActionProviderId { get; set; }

        public int ActionType { get; set; }

        public int ActionIndex { get; set; }

        public string __TableName
        {
            get
            {
                return "ellano_docpropertyactionproviders";
            }
        }

        public string __PkColumn
        {
            get { return "docpropertyactionproviderid"; }
        }

        public bool IsTransient()
        {
            return false;
        }
    }
}
