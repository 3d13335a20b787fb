/*
 * Holds the screen and print versions of the header, body and footer text side by side, with
 * display switches and a page size, all as plain settable properties with no validation here.
 * Table and key names are declared twice, in the attributes and in the __TableName and __PkColumn
 * strings, which must stay identical.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Data.Sql;


namespace Ellano.Platform.Analytics.Entities
{
    /// <summary>
    /// Row of EllanoAnalytics_TemplateView holding the header, body and footer templates of a
    /// report view.
    /// </summary>
    [Serializable]
    [Table("EllanoAnalytics_TemplateView")]
    [Ellano.Platform.Data.Audit(false)]
	internal class TemplateViewEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The key is assigned by the database and stored in the TemplateViewId column, although
        /// the property is named __Id.
        /// </summary>
        [Key]
        [Column("TemplateViewId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string TemplateName {get;set;}
        public string DisplayName {get;set;}
        public string HeaderText {get;set;}
        public string TemplateText {get;set;}
        public string FooterText {get;set;}
        /// <summary>
        /// ReportId is a bare id with no navigation property or foreign-key attribute declared on
        /// it.
        /// </summary>
        public long ReportId {get;set;}
        public bool EnableCardMode {get;set;}
        public int PageSize {get;set;}
        public string SubTemplates {get;set;}
        public bool EnableSubTemplatesMode {get;set;}
        public bool IsCarousel {get;set;}
        public string Js {get;set;}
        public int DisplayModeTypeId {get;set;}
        /// <summary>
        /// The print texts are kept apart from HeaderText, TemplateText and FooterText, so changing
        /// one set leaves the other as it was.
        /// </summary>
        public string PrintTemplateText {get;set;}
        public string PrintHeaderText {get;set;}
        public string PrintFooterText {get;set;}
		public bool ViewAll { get; set; }

		/// <summary>
		/// Must match the Table attribute's name, including its mixed casing.
		/// </summary>
		public string __TableName
        {
            get { return "EllanoAnalytics_TemplateView"; }
        }
        public string __PkColumn
        {
            get { return "TemplateViewId"; }
        }

    }


}
