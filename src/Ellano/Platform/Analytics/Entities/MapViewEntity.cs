/*
 * Maps one row of ellanoanalytics_mapview, keyed by a database-generated Int64 named MapViewId,
 * with __TableName and __PkColumn giving the same names as the attributes.
 */
using System;
using Ellano.Platform.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Analytics.Entities
{
    [Serializable]
    [Table("ellanoanalytics_mapview")]
    [Audit(false)]
    internal class MapViewEntity : BaseEntity, IEntity<Int64>
    {

        [Key]
        [Column("MapViewId")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Int64 __Id { get; set; }
        public String MapName { get; set; }
        public String DisplayName { get; set; }
        /// <summary>
        /// LatColumn and LngColumn are Strings, not numeric types; nothing here parses or checks
        /// them.
        /// </summary>
        public String LatColumn { get; set; }
        public String LngColumn { get; set; }
        public Int64 ReportId { get; set; }
        /// <summary>
        /// TemplateText and its Header, Detail and Footer variants are four independent strings;
        /// this type does not combine them.
        /// </summary>
        public String TemplateText { get; set; }
        public String HeaderTemplateText { get; set; }
        public String DetailTemplateText { get; set; }
        public String FooterTemplateText { get; set; }
        public Int32 DisplayModeTypeId { get; set; }
        public Boolean ViewAll { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoanalytics_mapview";
            }
        }

        public string __PkColumn
        {
            get
            {
                return "MapViewId";
            }
        }
    }
}
