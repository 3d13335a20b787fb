/*
 * Maps one registered report provider onto its table through data-annotation attributes and
 * IEntity<long>. ProviderClass, the view, group and unique-id strings and the URL and click texts
 * are stored as plain text, with no constraints declared here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Data.Sql;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Row of EllanoReports_ViewReportProviders; the table prefix differs from the other analytics
    /// tables.
    /// </summary>
    [Serializable]
    [Table("EllanoReports_ViewReportProviders")]
    [Ellano.Platform.Data.Audit(false)]
	internal class ViewReportProviderEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The key is assigned by the database and stored in the ReportProviderId column.
        /// </summary>
        [Key]
        [Column("ReportProviderId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string ViewName {get;set;}
        public string UniqueId {get;set;}
        public string GroupName {get;set;}
        public string ProviderClass {get;set;}
        public int ReportTypeId { get; set; }
        public string FilterUrl { get; set; }

        public string OnClick { get; set; }


        /// <summary>
        /// Repeats the key column name from the Column attribute on __Id, so the two must stay in
        /// step.
        /// </summary>
        public string __PkColumn
        {
            get { return "ReportProviderId"; }
        }
        public string __TableName
        {
            get { return "EllanoReports_ViewReportProviders"; }
        }

    }


}
