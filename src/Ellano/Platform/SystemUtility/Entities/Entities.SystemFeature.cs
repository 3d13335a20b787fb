/*
 * Maps one row of Ellano_UtilityViewApps, tying a utility provider and an installed app to a
 * contact and an org group through Int64 ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ellano.Platform.Data;


namespace Ellano.Platform.SystemUtility.Entities
{
	[Serializable]
	[Table("Ellano_UtilityViewApps")]
	internal class UtilityViewEntity : BaseEntity, IEntity<Int64>
	{
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[Column("UtilityViewId")]
		public Int64 __Id { get; set; }

		public Int64 UtilityProviderId { get; set; }
		public Int64 InstalledAppId { get; set; }
		public Int64 ContactId { get; set; }
		public Int64 OrgGroupId { get; set; }

		public string __PkColumn
		{
			get { return "UtilityViewId"; }
		}

		public string __TableName
		{
			get { return "Ellano_UtilityViewApps"; }
		}

		/// <summary>
		/// True while __Id is still 0, before the database has assigned the identity key on insert.
		/// </summary>
		public bool IsTransient()
		{
			return __Id == 0;
		}
	}
}
