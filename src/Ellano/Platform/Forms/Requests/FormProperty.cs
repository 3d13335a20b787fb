/*
 * Describes one field placed on a form: its document property, control, section, row, label, stage
 * and role visibility, settings and validations. ValidateAsync requires FormPropertyName and then
 * asks the form manager for a property with that name on the same FormId, filtering on both
 * columns. A hit with a different FormPropertyId is rejected, so names must be unique within one
 * form but may repeat across forms. Validate checks nothing.
 */
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Requests
{
    public class FormProperty: BaseRequest
	{
	    #region Table Properties
		
		public long FormPropertyId { get; set; }
  														
		public long DocPropertyId { get; set; }
  														
		public long FormId { get; set; }
  														
		public long ControlId { get; set; }
  														
		public long RowIndex { get; set; }
  														
		public int FormPropertyStatusId { get; set; }
  														
		public string PropertyHtmlText { get; set; }
  														
		public string ControlJsonText { get; set; }
  														
		public bool IsRequired { get; set; }
  														
		public bool IsSwitch { get; set; }
  														
		public string LabelName { get; set; }
  														
		public string PlaceHolder { get; set; }
  														
		public int PropertyWidth { get; set; }
  														
		public long DocTypeId { get; set; }
  														
		public long SectionId { get; set; }
  														
		public string PropertyType { get; set; }
  														
		/// <summary>
		/// Stage and role inclusion and exclusion lists are each held as a single string.
		/// </summary>
		public string IncludedStages { get; set; }
  														
		public string ExcludedStages { get; set; }
  														
		public string IncludedRoles { get; set; }
  														
		public string ExcludedRoles { get; set; }
  														
		/// <summary>
		/// Child settings and validations travel as lists with the property.
		/// </summary>
		public List<PropertySetting> PropertySettings { get; set; }
  														
		public List<Validation> Validations { get; set; }
		#endregion

		public string FormPropertyName { get; set; }

		public bool IsExtProperty { get; set; }

		public long DataTypeId { get; set; }

		public int SectionType { get; set; }

		public string GroupName { get; set; }

		public string FormUniqueId { get; set; }

		public string ControlUniqueId { get; set; }

		public string DocPropertyUniqueId { get; set; }

		public string DoctypeUniqueId { get; set; }

		public bool IsUnique { get; set; }

        #region Operations
        /// <summary>
        /// Returns null; the real checks are in ValidateAsync.
        /// </summary>
        public new ActionResponse Validate(ActionRequest request)
        {
            return null;
        }

		public async override Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
			ActionResponse result = new ActionResponse();
			List<string> errors = new List<string>();
			string message = "can not be empty";

			//add errors
			if (string.IsNullOrEmpty(FormPropertyName))
			{
				errors.Add(message);
			}

			// An empty name stops here and skips the database lookup.
			if (errors.Count > 0)
			{
				return ActionResponse.CreateErrorResponse("Already Exist", errors);
			}

			// Built from the caller's transaction and identity, so the lookup runs in the same
			// transaction as the request.
			SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
			//Filter param added to check any FormProperty name already exists  
			IFormManager manager = DependencyConfig.Resolve<IFormManager>();
			//gets existing form property by name
			Exp exp = Exp.Eq(Infos.FormProperty.Property.FormPropertyName.ToString(), FormPropertyName);
			// Combining both conditions scopes the name check to this form: "Amount" on form 5
			// does not clash with "Amount" on form 9.
			exp &= Exp.Eq(Infos.FormProperty.Property.FormId.ToString(), FormId);

			// The filter is attached to the select request, and the name and form id are also
			// passed directly to the manager.
			srequest.Filter(exp);
			SelectResponse<Infos.FormProperty> formname = await manager.GetFormPropertyAsync(srequest, FormPropertyName, FormId);

			//if another form property already exists with the name then returns error
			if (formname.Result != null)
			{
				// A match with the same FormPropertyId is this property itself, as on an update,
				// and passes. For example, property 12 saved again as "Amount" passes, while a
				// different entry named "Amount" on the same form gets "Amount-Formproperty Name
				// Already Exist".
				if (formname.Result.FormPropertyId != FormPropertyId)
					return ActionResponse.CreateErrorResponse(FormPropertyName + "-Formproperty Name Already Exist", errors);

			}
			// Nothing is added to the list after the early return, so reaching this point yields
			// success.
			if (errors.Count == 0)
			{
				result = ActionResponse.CreateSuccessResponse("Success", null);
			}
			else
				result = ActionResponse.CreateErrorResponse("Error", errors);

			return result;
		}

		public int PropertyTypeId { get; set; }
		public long ParentFormPropertyId { get; set; }
		public string ParentFormPropertyName { get; set; }
		#endregion
		public bool IsHelp { get; set; }
		public string HelpText { get; set; }
		public int HelpDisplayType { get; set; }
		public string ValidationMessage { get; set; }

	}
}
