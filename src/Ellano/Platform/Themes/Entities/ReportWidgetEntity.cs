/*
 * Maps one row of ellano_reportwidgets, which ties a report to a widget by their two ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Table("ellano_reportwidgets")]
    [Serializable]
    [Audit(false)]
    internal class ReportWidgetEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// Because the key is marked Computed, the database supplies ReportWidgetId on both insert
        /// and update, and values set on this property are not written back.
        /// </summary>
        [Key]
        [Column("ReportWidgetId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public long __Id { get; set; }
        /// <summary>
        /// __Id, not ReportId, is the mapped key; ReportId is written from code.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long ReportId { get; set; }
        public long WidgetId { get; set; }

        /// <summary>
        /// Both strings must stay equal to the Column and Table attribute values above.
        /// </summary>
        public string __PkColumn => "ReportWidgetId";
        public string __TableName => "ellano_reportwidgets";
    }
}
