/*
 * Maps one row of the EllanoAutomation_Comments table for the data layer, with audit switched on.
 * The key column CommentId is filled by the database as an identity. __PkColumn and __TableName
 * repeat the column and table names as plain strings, so they must be changed together with the
 * Table and Column attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Comments.Entities
{
    [Table("EllanoAutomation_Comments")]
    [Audit(true)]
    internal class CommentEntity : BaseEntity, IEntity<long>
    {
        #region Properties
        [Column("CommentId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string CommentBody { get; set; }
        public string CommentSubject { get; set; }
        public long ParentId { get; set; }
        public long FromUserId { get; set; }
        /// <summary>
        /// RefGuId is the only member marked Required. ParentId and RefId are plain longs, so they
        /// hold zero when unset.
        /// </summary>
        [Required]
        public string RefGuId { get; set; }
        public long RefId { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string MessageUrl { get; set; }
        public string ImageUrl { get; set; }
        public int CommentTypeId { get; set; }
        #endregion
        #region Base Methods
        public string __PkColumn { get { return "CommentId"; } }
        public string __TableName { get { return "EllanoAutomation_Comments"; } }
        #endregion
    }
}
