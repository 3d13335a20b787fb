/*
 * Maps one row of ellanocommunications_calls, whose CallId key the database generates; __PkColumn
 * and __TableName repeat the key and table names as strings, so a rename must change both.
 */
using Ellano.Data;
using Ellano.Platform.Data;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Ellano.Platform.Communications.Entities
{
	[Table("ellanocommunications_calls")]
	class CallEntity : BaseEntity, IEntity<long>, IEntity
    {
        [Key]
        [Column("CallId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }


        public long UserId { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }

        public string Duration { get; set; }

        public DateTime CallDate { get; set; }

        /// <summary>
        /// CallManager's queries label 1 InComing, 2 OutGoing, 3 Missed and 4 Rejected; any other
        /// value gets no label.
        /// </summary>
        public int CallTypeId { get; set; }

        public int AlertMeBefore { get; set; }

        public string PhoneNumber { get; set; }

        /// <summary>
        /// The read queries inner-join ellano_stages on this id, so a call with no matching stage
        /// row is left out.
        /// </summary>
        public long StageId { get; set; }


        public string __PkColumn => "CallId";

        public string __TableName => "ellanocommunications_calls";


        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
