/*
 * Maps one row of Ellanonotify_ChatRecipients, linking a recipient to a chat group and holding
 * that member's own flags and texts.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace TelroNex.Chats.Entities
{
    /// <summary>
    /// A member of a chat group, with that member's last message, draft, mute and block state.
    /// </summary>
    [Table("Ellanonotify_ChatRecipients")]
    public class ChatRecipientEntity : BaseEntity, IEntity<long>
    {
        #region Properties
        /// <summary>
        /// The identity key column ChatRecipientId is exposed as __Id and assigned by the database
        /// on insert.
        /// </summary>
        [Column("ChatRecipientId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        /// <summary>
        /// Holds the ChatGroupId key of the group this member belongs to.
        /// </summary>
        public long ChatGroupId { get; set; }
        /// <summary>
        /// Holds the member's user id within that group.
        /// </summary>
        public long RecipientId { get; set; }
        public string LastSeen { get; set; }
        public bool IsAdmin { get; set; }
        public string LastMessage { get; set; }
        public bool IsMute { get; set; }
        public string DraftMessage { get; set; }
        public bool IsBlock { get; set; }
        #endregion
        #region Base Methods
        /// <summary>
        /// Matches the Table and Column attributes above.
        /// </summary>
        public string __PkColumn { get { return "ChatRecipientId"; } }
        public string __TableName { get { return "Ellanonotify_ChatRecipients"; } }
        #endregion
    }
}
