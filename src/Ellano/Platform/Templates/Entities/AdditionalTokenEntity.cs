/*
 * Maps a token string attached to a template onto the EllanoCommunications_AdditionalTokens table,
 * with auditing turned off through its Audit attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Entities
{
    [Table("EllanoCommunications_AdditionalTokens"), Audit(false)]
    class AdditionalTokenEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// AdditionalTokenId is an identity column, so the database assigns __Id on insert.
        /// </summary>
        [Column("AdditionalTokenId"), Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        [Required]
        public string Token { get; set; }
        [Required]
        public long TemplateId { get; set; }


        /// <summary>
        /// __PkColumn and __TableName repeat the Column and Table attribute strings, so they must
        /// be kept equal to them by hand.
        /// </summary>
        public string __PkColumn { get { return "AdditionalTokenId"; } }
        public string __TableName { get { return "EllanoCommunications_AdditionalTokens"; } }
        public bool IsTransient() { throw new NotImplementedException(); }
    }
}
