/*
 * Models a WhatsApp message record stored in a fixed table, holding the recipient's country code
 * and phone number, delivery status, sender and recipient user ids, reference ids, content and an
 * attached template. The nested template object carries the template name, language code, body and
 * header values, a file name and per-key button values.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

using Ellano.Platform.Data;

using Ellano.Platform.Objects;



using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;


namespace Ellano.Platform.Communications.Whatsapp.Entities
{
	public class WhatsappEntity : BaseEntity, IEntity<string>
	{
		#region Entity Properties

		public string __Id { get; set; }

		public string WhatsAppId { get; set; }
		public string countryCode { get; set; }
		public string phoneNumber { get; set; }
		public string callbackData { get; set; }
		public string type { get; set; }

		public int DeliveryStatusId { get; set; }

		public string DeliveryStatus { get; set; }
		public templateEntity template { get; set; }
		public long RuleActionId { get; set; }
		public long FromUserId { get; set; }
		public long ToUserId { get; set; }
		public string RefGuid { get; set; }
		public long RefId { get; set; }
		public string Content { get; set; }

		public string __TableName
		{
			get
			{
				return "ellanocommunications_WhatsAppReminders";
			}
		}

		/// <summary>
		/// The returned key column name matches the WhatsAppId property rather than __Id.
		/// </summary>
		public string __PkColumn
		{
			get
			{
				return "WhatsAppId";
			}
		}

		#endregion Entity Properties

		/// <summary>
		/// All properties start at their defaults: null strings, lists and template, and zero ids.
		/// </summary>
		public WhatsappEntity()
		{

		}
	}

	public class templateEntity : IChildEntity
	{
		public string  name{ get; set; }
        public string  languageCode{ get; set; }
		public List<string> bodyValues { get; set; }
        public List<string> headerValues{ get; set; }
        public string  fileName{ get; set; }
        /// <summary>
        /// Each key maps to its own list of button values.
        /// </summary>
        public Dictionary<string, List<string>>  buttonValues{ get; set; }
	}
}
