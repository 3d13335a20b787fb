/*
 * Maps one row of Ellanonotify_ChatGroups, with the key stored as ChatGroupId and exposed as __Id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace TelroNex.Chats.Entities
{
    /// <summary>
    /// A chat group: a private chat of Recipient1 and Recipient2, or a named group.
    /// </summary>
    [Table("Ellanonotify_ChatGroups")]
    public class ChatGroupEntity : BaseEntity, IEntity<long>
    {
        #region Properties
        /// <summary>
        /// The database assigns this identity value on insert, and the Column attribute maps it to
        /// ChatGroupId.
        /// </summary>
        [Column("ChatGroupId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string GroupName { get; set; }
        public bool IsPrivate { get; set; }
        public long Recipient1 { get; set; }
        public long Recipient2 { get; set; }
        public string PhotoUrl { get; set; }
        /// <summary>
        /// LastMessage and its update date are both plain strings, not typed dates.
        /// </summary>
        public string LastMessage { get; set; }
        public string MessageLastUpdatedDate { get; set; }
        #endregion
        #region Base Methods
        /// <summary>
        /// The key column and table here agree with the Table and Column attributes above.
        /// </summary>
        public string __PkColumn { get { return "ChatGroupId"; } }
        public string __TableName { get { return "Ellanonotify_ChatGroups"; } }
        #endregion
    }
}
