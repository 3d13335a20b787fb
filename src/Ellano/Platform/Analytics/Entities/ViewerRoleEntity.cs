/*
 * Maps a permission row that ties a role and a viewer to a report, with boolean flags, onto its
 * table. Unlike the other analytics entities shown, it has no Serializable attribute.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Data.Sql;


namespace Ellano.Platform.Analytics.Entities
{
    [Table("ellanoanalytics_viewerroles")]
    [Ellano.Platform.Data.Audit(false)]
	internal class ViewerRoleEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The key is assigned by the database and stored in the ViewerRoleId column.
        /// </summary>
        [Column("ViewerRoleId")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public long RoleId {get;set;}
        public long ReportId {get;set;}
        public long ViewerId {get;set;}
        public bool ChangeViewer {get;set;}
        public bool ViewViewer {get;set;}
        public bool ExcludeViewViewer { get; set; }
        public string __PkColumn
        {
            get { return "ViewerRoleId"; }
        }
        public string __TableName
        {
            get { return "ellanoanalytics_viewerroles"; }
        }

		/// <summary>
		/// Declared after the name properties, but it has a getter and setter like the other flag
		/// columns.
		/// </summary>
		public bool IsReportPermissions { get; set; }
     

    }


}
