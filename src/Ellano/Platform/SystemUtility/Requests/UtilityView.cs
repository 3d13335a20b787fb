/*
 * Carries the fields a caller sends to save a utility view, including IsMandatory and StatusId,
 * which the info-side UtilityView does not have.
 */
using System;
using System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Ellano.Core;

using Ellano.Platform.Data;
using Ellano.Platform.Requests;
using Ellano.Platform.Managers;


namespace Ellano.Platform.SystemUtility.Requests
{
	[Serializable]
	public class UtilityView : BaseRequest, IRequest
	{
		public Int64 UtilityViewId { get; set; }

		public Int64 UtilityProviderId { get; set; }

		public Int64 InstalledAppId { get; set; }

		public Int64 ContactId { get; set; }

		public bool IsMandatory { get; set; }

		public int StatusId { get; set; }

		public Int64 OrgGroupId { get; set; }

		/// <summary>
		/// Returns a new ActionResponse without examining any property.
		/// </summary>
		public ActionResponse Validate(ActionRequest request)
		{
			return new ActionResponse();
		}
	}
}
