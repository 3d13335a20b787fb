/*
 * Maps the rule-automation tables: actions, active rules and their actions, configuration rules,
 * event templates with their keys and notes, and executed actions. Every class except
 * ExecuteActionEntity puts DataAnnotations Table, Key and Column attributes on a
 * database-generated long identity key, which the database assigns on insert. Each of those
 * classes also returns the same table and key-column names as strings from __TableName and
 * __PkColumn, so the attribute text and the string text have to be kept in step. The classes refer
 * to one another only through plain long id properties such as TemplateId and RuleActionId, with
 * no navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    [Audit(false)]
    [Table("ellanoautomation_actions")]
    internal class ActionEntity : BaseEntity, IEntity<long>
    {
        [Column("ActionId"), Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// The three Required strings fail validation when null or empty, because empty strings are
        /// disallowed by default. JsUrl and JsVariableName may be left null.
        /// </summary>
        [Required]
        public string ActionName { get; set; }

        [Required]
        public string SystemName { get; set; }

        [Required]
        public string AssemblyName { get; set; }
        public string JsUrl { get; set; }
        public string JsVariableName { get; set; }

        public string __PkColumn
        {
            get { return "ActionId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_actions"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    [Audit(false)]
    [Table("ellanoautomation_activeruleactions")]
    internal class ActiveRuleActionEntity : BaseEntity, IEntity<long>
    {
        [Column("ActiveRuleActionId"), Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// Required cannot reject a non-nullable long, so a RuleActionId of 0 still passes
        /// validation.
        /// </summary>
        [Required]
        public long RuleActionId { get; set; }

        /// <summary>
        /// RefId is a string here, while ActiveRuleEntity keeps a long RefId plus a separate string
        /// RefGuId.
        /// </summary>
        public string RefId { get; set; }

        public string __PkColumn
        {
            get { return "ActiveRuleActionId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_activeruleactions"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    [Audit(false)]
    [Table("ellanoautomation_activerules")]
    internal class ActiveRuleEntity : BaseEntity, IEntity<long>
    {
        [Column("ActiveRuleId"), Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        [Required]
        public long RuleId { get; set; }

        /// <summary>
        /// RefId and RefGuId hold a numeric and a text reference side by side. Nothing here
        /// requires either one, and an unset RefId reads as 0.
        /// </summary>
        public long RefId { get; set; }
        public string RefGuId { get; set; }

        /// <summary>
        /// A non-nullable DateTime always satisfies Required, so an unset schedule date arrives as
        /// DateTime.MinValue instead of failing validation.
        /// </summary>
        [Required]
        public DateTime NextScheduleDate { get; set; }

        public string __PkColumn
        {
            get { return "ActiveRuleId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_activerules"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// This table uses the ellano_ prefix rather than ellanoautomation_, and no property is marked
    /// Required, so every string here may be null and TagCategoryId defaults to 0.
    /// </summary>
    [Audit(false)]
    [Table("ellano_configrules")]
    internal class ConfigRuleEntity : BaseEntity, IEntity<long>
    {
        public string __TableName
        {
            get
            {
                return "ellano_configrules";
            }
        }

        public string __PkColumn
        {
            get { return "ConfigRuleId"; }
        }

        [Key, Column("ConfigRuleId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public string ConfigRuleName { get; set; }

        public string ProviderClass { get; set; }

        public string Notes { get; set; }

        public string UniqueId { get; set; }

        public string GroupName { get; set; }

        public string ListUrl { get; set; }

        public string CreateUrl { get; set; }

        public string RefColumn { get; set; }

        public long TagCategoryId { get; set; }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// EventTemplateKeyEntity and EventTemplateNoteEntity both carry a long TemplateId, the same
    /// name and type as this class's key column. EventId has the same type as EventEntity's key.
    /// </summary>
    [Audit(false)]
    [Table("ellanoautomation_eventtemplates")]
    internal class EventTemplateEntity : BaseEntity, IEntity<long>
    {
        [Column("TemplateId"), Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public long EventId { get; set; }

        public string EventAliasName { get; set; }

        public string AutoCompleteObject { get; set; }

        public string __PkColumn
        {
            get { return "TemplateId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_eventtemplates"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    [Audit(false)]
    [Table("ellanoautomation_eventtemplatekeys")]
    internal class EventTemplateKeyEntity : BaseEntity, IEntity<long>
    {
        [Column("TemplateKeyId"), Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        /// <summary>
        /// None of the five long ids is nullable, so any reference left unset reads as 0 rather
        /// than null.
        /// </summary>
        public long TemplateId { get; set; }
        public string KeyName { get; set; }
        public long ReportId { get; set; }
        public long DocpropertyId { get; set; }
        public long ReportColumnId { get; set; }
        public long ResultColumnId { get; set; }

        public string __PkColumn
        {
            get { return "TemplateKeyId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_eventtemplatekeys"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    [Audit(false)]
    [Table("ellanoautomation_eventtemplatenotes")]
    internal class EventTemplateNoteEntity : BaseEntity, IEntity<long>
    {
        [Column("TemplateNoteId"), Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }

        public long TemplateId { get; set; }
        public string NotesText { get; set; }
        /// <summary>
        /// LanguageId is an int, whereas EventNoteEntitiy holds its culture as a long CultureId.
        /// </summary>
        public int LanguageId { get; set; }
        public bool IsSystemGenerated { get; set; }

        public string __PkColumn
        {
            get { return "TemplateNoteId"; }
        }

        public string __TableName
        {
            get { return "ellanoautomation_eventtemplatenotes"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// This class has no mapping attributes, so the table and key column are known only through the
    /// string properties. __Id and ExecutedActionId are separate string properties, and nothing in
    /// this class keeps them equal.
    /// </summary>
    [Audit(false)]
    internal class ExecuteActionEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }

        public string ExecutedActionId { get; set; }
        public int ExecuteStatusId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public long RuleActionId { get; set; }
        public string ActionName { get; set; }
        public long ReminderCount { get; set; }
        public long DataCount { get; set; }
        public long FilterDataCount { get; set; }
        public string RefGuId { get; set; }

        /// <summary>
        /// Static twin of __TableName, which lets callers name the table without an instance. Both
        /// getters return the same literal, so they must be edited together.
        /// </summary>
        public static string Table_Name
        {
            get
            {
                return "ellanoautomation_executedactions";
            }
        }

        public string __TableName
        {
            get
            {
                return "ellanoautomation_executedactions";
            }
        }
        public string __PkColumn
        {
            get { return "ExecutedActionId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
