/*
 * Maps the automation event tables: event definitions, event groups holding a RuleId, event notes
 * keyed by culture, the active and stored event logs, secondary log relations and a validation
 * log. ActiveEventLogEntity and EventLogEntity share the same log columns for user, comment,
 * event, old and new values, status, references and tokens. NEventLogEntity maps the same
 * ellanoautomation_eventlogs table as EventLogEntity but with a string key and a string RefId, so
 * the two must agree on the columns they share. Five classes use database-generated long keys.
 * ValidationLogEntity's key must instead be supplied by the caller.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    /// <summary>
    /// This class holds every column EventLogEntity has, plus AuditId, TransactionId and Priority.
    /// Apart from the key, moving a row between the two classes drops only those three values.
    /// </summary>
    [Audit(false)]
    [System.ComponentModel.DataAnnotations.Schema.Table("ellanoautomation_activeeventlogs")]
    internal class ActiveEventLogEntity : BaseEntity, IEntity<long>
    {
        [System.ComponentModel.DataAnnotations.Schema.Column("ActiveEventLogId")]
        [System.ComponentModel.DataAnnotations.Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Required cannot fail on these non-nullable long and int fields, so a UserId, CommentId,
        /// EventId or EventLogStatusId of 0 still validates.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        public long UserId { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public long CommentId { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public long EventId { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public int EventLogStatusId { get; set; }
        public long RefId { get; set; }
        public string RefGuId { get; set; }
        public string IconColor { get; set; }
        public string Keys { get; set; }
        public string UpdatedColumnName { get; set; }
        public long RuleActionId { get; set; }
        public long ParentUserId { get; set; }
        public string AuthenticationToken { get; set; }
        public string AuthEllanoId { get; set; }
        /// <summary>
        /// AuditId is a string, like AuditEntity's key. TransactionId is kept as a string even
        /// though AuditEntity holds it as a Guid.
        /// </summary>
        public string AuditId { get; set; }
        public string TransactionId { get; set; }

        public int Priority { get; set; }

        public string __PkColumn
        {
            get { return "ActiveEventLogId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_activeeventlogs"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// EventName and SystemName fail validation when null or empty. AutoUrl, Items and IconName may
    /// be null, and EventTypeId and DocTypeId read as 0 when unset.
    /// </summary>
    [Audit(false)]
    [System.ComponentModel.DataAnnotations.Schema.Table("ellanoautomation_events")]
    internal class EventEntity : BaseEntity, IEntity<long>
    {
        [System.ComponentModel.DataAnnotations.Schema.Column("EventId")]
        [System.ComponentModel.DataAnnotations.Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public string EventName { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public string SystemName { get; set; }
        public string AutoUrl { get; set; }
        public string Items { get; set; }
        public string IconName { get; set; }

        public int EventTypeId { get; set; }
        public long DocTypeId { get; set; }

        public string __PkColumn
        {
            get { return "EventId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_events"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Besides its key, a group holds only a RuleId, which has the same long type as
    /// ActiveRuleEntity.RuleId.
    /// </summary>
    [Audit(false)]
    [System.ComponentModel.DataAnnotations.Schema.Table("ellanoautomation_eventgroups")]
    internal class EventGroupEntity : BaseEntity, IEntity<long>
    {
        [System.ComponentModel.DataAnnotations.Schema.Column("EventGroupId")]
        [System.ComponentModel.DataAnnotations.Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public long RuleId { get; set; }

        public string __PkColumn
        {
            get { return "EventGroupId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_eventgroups"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Shares the ellanoautomation_eventlogs table and the EventLogId key column with
    /// NEventLogEntity, which types the key and RefId as strings instead of longs. A column change
    /// here must be mirrored there.
    /// </summary>
    [Audit(false)]
    [System.ComponentModel.DataAnnotations.Schema.Table("ellanoautomation_eventlogs")]
    internal class EventLogEntity : BaseEntity, IEntity<long>
    {
        [System.ComponentModel.DataAnnotations.Schema.Column("EventLogId")]
        [System.ComponentModel.DataAnnotations.Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public long UserId { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public long CommentId { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public long EventId { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public int EventLogStatusId { get; set; }
        public long RefId { get; set; }
        public string RefGuId { get; set; }
        public string IconColor { get; set; }
        public string Keys { get; set; }
        public string UpdatedColumnName { get; set; }
        public long RuleActionId { get; set; }
        public long ParentUserId { get; set; }
        public string AuthenticationToken { get; set; }
        public string AuthEllanoId { get; set; }

        public string __PkColumn
        {
            get { return "EventLogId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_eventlogs"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// TemplateText may be null, while EventId and CultureId are Required longs that Required
    /// cannot reject at 0.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("ellanoautomation_eventnotes")]
    internal class EventNoteEntitiy : BaseEntity, IEntity<long>
    {
        [System.ComponentModel.DataAnnotations.Schema.Column("EventNoteId")]
        [System.ComponentModel.DataAnnotations.Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public long EventId { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public long CultureId { get; set; }
        public string TemplateText { get; set; }

        public string __PkColumn
        {
            get { return "EventNoteId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_eventnotes"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Carries no mapping attributes. The table comes from __TableName or the static Table_Name,
    /// which return the same literal. Of EventLogEntity's columns, it lacks RefGuId, RuleActionId,
    /// ParentUserId, AuthenticationToken and AuthEllanoId.
    /// </summary>
    internal class NEventLogEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }

        /// <summary>
        /// __Id and EventLogId are both strings, and nothing in this class ties them together.
        /// </summary>
        public string EventLogId { get; set; }
        public long UserId { get; set; }
        public long CommentId { get; set; }
        public long EventId { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public int EventLogStatusId { get; set; }
        public string RefId { get; set; }
        public string IconColor { get; set; }
        public string Keys { get; set; }
        public string UpdatedColumnName { get; set; }

        public string __PkColumn
        {
            get { return "EventLogId"; }
        }

        public static string Table_Name
        {
            get
            {
                return "ellanoautomation_eventlogs";
            }
        }

        public string __TableName
        {
            get
            {
                return "ellanoautomation_eventlogs";
            }
        }
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Carries no mapping attributes, so the key column LogRelationId is known only from
    /// __PkColumn. The __Id property and the LogRelationId property are separate, and this class
    /// does not link them.
    /// </summary>
    internal class SecondaryLogEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public long LogRelationId { get; set; }
        public long InstalledAppId { get; set; }
        public long DocTypeId { get; set; }
        public long DocPropertyId { get; set; }
        public long RelationDocTypeId { get; set; }
        public long RelationDocPropertyId { get; set; }
        public bool IsPriority { get; set; }

        public string __PkColumn
        {
            get { return "LogRelationId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_secondarylogrelations"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    [Table("ellano_validationlog")]
    internal class ValidationLogEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// DatabaseGeneratedOption.None means the database does not assign ValidationLogId, so each
        /// new row needs a unique key before insert. Two rows both left at 0 would collide.
        /// </summary>
        [Column("ValidationLogId"), Key, DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long __Id { get; set; }

        /// <summary>
        /// ErrorMessage is the only Required field, so it fails validation when null or empty.
        /// Every other string here may be null.
        /// </summary>
        [Required]
        public string ErrorMessage { get; set; }
        public string OldObject { get; set; }
        public string NewObject { get; set; }
        public long ApiLogId { get; set; }
        public string AddlInfo { get; set; }
        public string ErrorColumn { get; set; }

        public string RefNo { get; set; }

        public string __PkColumn => "ValidationLogId";

        public string __TableName => "ellano_validationlog";

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
