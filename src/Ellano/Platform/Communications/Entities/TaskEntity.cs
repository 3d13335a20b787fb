/*
 * Maps one task row of ellanocommunications_tasks to typed properties for the data layer. The key
 * column TaskId is exposed as __Id and generated by the database. __PkColumn and __TableName give
 * the same names as the Column and Table attributes, for code that reaches the entity through
 * IEntity.
 */
using Ellano.Data;
using Ellano.Platform.Data;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Ellano.Platform.Communications.Entities
{
	/// <summary>
	/// A row of ellanocommunications_tasks, as TaskManager writes it (Infos.Task reads it back).
	/// </summary>
	[Table("ellanocommunications_tasks")]
	class TaskEntity : BaseEntity, IEntity<long>, IEntity
    {
        /// <summary>
        /// This is an identity column: a new task's __Id is assigned by the database on insert, not
        /// by the caller.
        /// </summary>
        [Key]
        [Column("TaskId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public long SeriesId { get; set; }
        public string Code { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public long InstalledAppId { get; set; }
        public long FromUserId { get; set; }
        public long AcceptedBy { get; set; }
        /// <summary>
        /// AcceptedDate, ClosedDate and the start and end dates are nullable and may stay null,
        /// while long and int columns such as AcceptedBy default to 0 instead.
        /// </summary>
        public DateTime? AcceptedDate { get; set; }
        public DateTime? ClosedDate { get; set; }
        public int TaskStatusId { get; set; }
        public long RuleId { get; set; }
        public long ParentTaskId { get; set; }
        public long RuleActionId { get; set; }
        public string RefId { get; set; }
        public string RefGuid { get; set; }
        public DateTime? StartDate { get; set; }
        public int AccessTypeId { get; set; }
        public decimal Points { get; set; }
        public long AssignedTo { get; set; }
        public string AlertTime { get; set; }
        public int PriorityId { get; set; }
        public string ExecutedActionId { get; set; }
        public long ApprovalFormId { get; set; }
        public long ApprovalFormPkId { get; set; }
        public long RejectFormId { get; set; }
        public long RejectFormPkId { get; set; }
        public string ConfirmKeyText { get; set; }
        public string RejectKeyText { get; set; }
        public string ParentRefGuid { get; set; }
        public DateTime? ActualStartDate { get; set; }
        public DateTime? ActualEndDate { get; set; }
        public decimal Duration { get; set; }
        public long StageId { get; set; }
        public string Remarks { get; set; }

        /// <summary>
        /// This must name the same column as the Column attribute on __Id, and __TableName the same
        /// table as the Table attribute, or the two ways of naming them disagree.
        /// </summary>
        public string __PkColumn => "TaskId";

        public string __TableName => "ellanocommunications_tasks";
    }
}
