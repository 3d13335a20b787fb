/*
 * Carries a form definition with its sections and action providers, plus script, duplication and
 * edit settings, and validates it. ValidateAsync first requires a FormName. It then resolves the
 * form manager and looks up any stored form with the same FormUniqueId, using the caller's
 * transaction and identity, and rejects a match that belongs to a different FormId. The
 * synchronous Validate checks nothing.
 */
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Enums;

namespace Ellano.Platform.Forms.Requests
{
    public class Form: BaseRequest
	{
	    #region Table Properties
		
		public long FormId {get; set;}
														
		public string FormName {get; set;}
														
		public long DocTypeId {get; set;}
														
		public FormType FormTypeId {get; set;}
														
		public string Roles {get; set;}
														
		public bool IsDefault {get; set;}
														
		public long AppConfigurationId {get; set;}
														
		public List<Section> Sections {get; set;}
														
		public List<FormActionProvider> ActionProviders {get; set;}
		#endregion

		public long RequestId { get; set; }

        /// <summary>
        /// Hides the base Validate and returns null; the real checks are in ValidateAsync.
        /// </summary>
        public new ActionResponse Validate(ActionRequest request)
        {
            return null;
        }

		public long EditAppConfigId { get; set; }
		#region Operations

		public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			ActionResponse result = new ActionResponse();
			List<string> errors = new List<string>();
			// This empty-name message is the only error this method ever adds to the list.
			string message = "can not be empty";

			//add errors
			if (string.IsNullOrEmpty(FormName))
			{
				errors.Add(message);
			}

			// An empty name ends validation here, before any database lookup.
			if (errors.Count > 0)
			{
				return ActionResponse.CreateErrorResponse("Already Exist", errors);
			}

			// The lookup runs inside the caller's transaction and under the caller's identity.
			SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
			
			IFormManager manager = DependencyConfig.Resolve<IFormManager>();

			//gets existing form by unique id
			SelectResponse<Infos.Form> formname = await manager.GetFormAsync(srequest, FormUniqueId);

			//if another form already exists with the unique id then returns error
			if (formname.Result != null)
			{
				// Comparing ids lets a form keep its own unique id when it is updated. For
				// example, a stored match with FormId 7 passes when this request's FormId is 7,
				// but is rejected for a request with any other FormId, such as 0.
				if (formname.Result.FormId != FormId)
					return ActionResponse.CreateErrorResponse("Form Unique Name Already Exist", errors);

			}

			// The list is still empty when control reaches this point, so the request gets the
			// success response.
			if (errors.Count == 0)
			{
				result = ActionResponse.CreateSuccessResponse("Success", null);
			}
			else
				result = ActionResponse.CreateErrorResponse("Error", errors);

			return result;
		}

		public string JsUrl { get; set; }
		public string JsText { get; set; }
		public string DefaultJsUrl { get; set; }
		public bool IsJsChanged { get; set; }

		/// <summary>
		/// This is the key that ValidateAsync checks for collisions; FormName is only checked for
		/// emptiness.
		/// </summary>
		public string FormUniqueId { get; set; }
		public bool IsDuplicateForm { get; set; }
		public long ParentFormId { get; set; }
		public string FormJsVariableName { get; set; }
		public bool IsDefaultFormChanged { get; set; }
	    public string ExcludeRoles { get; set; }
	    public string FormJson { get; set; }
	    public string DeletedFormProperties { get; set; }
	    public long ReportId { get; set; }
	    public long FormInstalledAppId { get; set; }
		public string EditFormName { get; set; }
		public string SuccessMessage { get; set; }
		public string EditFormSuccessMessage { get; set; }
		public string OnSuccessFunction { get; set; }
		public string TemplateText { get; set; }

		#endregion
	}
}
