/*
 * Maps one row of Ellano_UtilityProviders: a provider's class name, unique ids, titles, installed
 * app, app user ids and a mandatory flag. It also exposes the key column and table name as strings
 * that match its attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.SystemUtility.Entities
{
	[Serializable]
	[Table("Ellano_UtilityProviders")]
	internal class UtilityProviderEntity : BaseEntity, IEntity<Int64>
	{
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[Column("UtilityProviderId")]
		public Int64 __Id { get; set; }

		public string ProviderClass { get; set; }
		public string UniqueId { get; set; }
		public string AppTitle { get; set; }
		public string ProviderName { get; set; }
		public Int64 InstalledAppId { get; set; }
		public string AppProviderUniqueId { get; set; }
		public string AppUserIds { get; set; }

        public bool IsMandatory { get; set; }

		public string __PkColumn
		{
			get { return "UtilityProviderId"; }
		}

		public string __TableName
		{
			get { return "Ellano_UtilityProviders"; }
		}

		/// <summary>
		/// A zero key means the row has not been inserted yet and has no identity value.
		/// </summary>
		public bool IsTransient()
		{
			return __Id == 0;
		}
	}
}
