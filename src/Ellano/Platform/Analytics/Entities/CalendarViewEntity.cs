/*
 * Maps one row of the ellanoanalytics_calendarview table, keyed by a database-generated Int64,
 * with the table and key names given both as attributes and as the __TableName and __PkColumn
 * strings, which hold the same values.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    [Serializable]
    [Table("ellanoanalytics_calendarview")]
    [Audit(false)]
    internal class CalendarViewEntity : BaseEntity, IEntity<Int64>
    {

        /// <summary>
        /// The database assigns this key on insert, so on a new instance it stays at the Int64
        /// default of 0 unless set.
        /// </summary>
        [Key]
        [Column("CalendarViewId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Int64 __Id { get; set; }
        public String CalendarName { get; set; }
        public String DisplayName { get; set; }
        public String FromDateColumn { get; set; }
        public String ToDateColumn { get; set; }
        public String ValueColumn { get; set; }
        public Int64 ReportId { get; set; }
        public Int32 DisplayModeTypeId { get; set; }
        public String TextColumn { get; set; }
        public Boolean ViewAll { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoanalytics_calendarview";
            }
        }

        public string __PkColumn
        {
            get
            {
                return "CalendarViewId";
            }
        }
    }
}
