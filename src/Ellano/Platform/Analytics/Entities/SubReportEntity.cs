/*
 * Maps one sub-report link row onto its table through data-annotation attributes and the
 * IEntity<long> contract. The key column and the table name appear twice, once in the attributes
 * and once as the string properties at the end, so the two must change together.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Data.Sql;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Row of ellanoanalytics_subreports linking a report to a child report; auditing is switched
    /// off for this table.
    /// </summary>
    [System.Serializable]
    [Table("ellanoanalytics_subreports")]
    [Ellano.Platform.Data.Audit(false)]
	internal class SubReportEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The key property is named __Id but is stored in the SubReportId column, and its value is
        /// assigned by the database, not by the code that creates the entity.
        /// </summary>
        [Column("SubReportId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string Filters {get;set;}
        public long ReportId {get;set;}
        public long ChildReportId {get;set;}
        public string ParameterName {get;set;}
        public string Operator {get;set;}
        public string ParameterValue {get;set;}
        public bool LinkSubReport {get;set;}
        public int SubReportTypeId {get;set;}
        public bool RowClick {get;set;}
        public long ReportColumnId {get;set;}
        public string PrimaryKeyColumn {get;set;}
        public long InstalledAppId {get;set;}
        public bool Inline { get; set; }
        public bool IsMultipleInstalledApps { get; set; }
        /// <summary>
        /// Returns the literal key column name, which has to match the Column attribute on __Id.
        /// </summary>
        public string __PkColumn
        {
            get { return "SubReportId"; }
        }
        /// <summary>
        /// Returns the same name given in the Table attribute, with the same lower-case spelling.
        /// </summary>
        public string __TableName
        {
            get { return "ellanoanalytics_subreports"; }
        }

    }


}
