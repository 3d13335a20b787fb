/*
 * Carries a tag with its category, group, parent, display, visibility and connection settings, and
 * checks it. The constructor resolves a tag manager, so each instance holds its own reference.
 * Both validators pass the request's select context, with TagId, TagName, TagGroupId and
 * TagCategoryId, to the manager's name-uniqueness check. Only ValidateAsync also requires a name
 * and, for tag type 1, a parent.
 */
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using System;
using System.Threading.Tasks;

namespace Ellano.Platform.Forms.Requests
{
    public class Tag : BaseRequest
    {
        /// <summary>
        /// Resolved once per instance in the constructor and used by both validators.
        /// </summary>
        ITagManager _tagManager = null;
        public Tag()
        {
            _tagManager = DependencyConfig.Resolve<ITagManager>();
        }
        #region Table Properties

        public long TagId { get; set; }
          														
		public string TagName { get; set; }
		public string ParentTagName { get; set; }
		public long TagCategoryId { get; set; }
														
		public long ParentTagCategoryId { get; set; }
														
		public string CategoryName { get; set; }
														
		public string ParentCategoryName { get; set; }
														
		public bool IsSystemGenerated { get; set; }
														
		public string ColorCode { get; set; }
														
		public long ParentId { get; set; }
														
		public long TagGroupId { get; set; }
														
		public string GroupName { get; set; }
														
		public bool IsRequired { get; set; }
														
		public bool IsMultiple { get; set; }
														
		public string AppliedFor { get; set; }
														
		public bool IsGlobal { get; set; }
														
		public string RefGuid { get; set; }
														
		public string TagImage { get; set; }
														
		public Enums.TagShowType TagShowTypeId { get; set; }
														
		public string TagShowTypes { get; set; }
														
		/// <summary>
		/// ValidateAsync converts this enum to int and requires a parent when the value equals 1.
		/// </summary>
		public Enums.TagType TagTypeId { get; set; }
														
		public string AutoTags { get; set; }
														
		public string RemoteId { get; set; }
														
		public long DocPropertyId { get; set; }
														
		public long ContactId { get; set; }
														
		public string VersionGuid { get; set; }
														
		public string TagConnectedFormId { get; set; }
														
		public bool ApplyTagsForforms { get; set; }
														
		public long InstalledAppId { get; set; }
														
		public long ParentRootId { get; set; }
														
		public long TempTagId { get; set; }
														
		public long TempParentId { get; set; }
														
		public string DisplayText { get; set; }

		public string ParentTagDisplayText { get; set; }

		public string TagCategoryIds { get; set; }

		public string TagGroupIds { get; set; }

		public bool isSelectMethod { get; set; }

		public int TagSettingTypeId { get; set; }

		public bool HasChild { get; set; }

		public bool IsTagGrid { get; set; }

		public string Description { get; set; }

		public bool FreezeTag { get; set; }

		public bool IsHide { get; set; }
		#endregion

		/// <summary>
		/// Hides the base Validate. Unlike ValidateAsync, it requires neither a name nor a parent
		/// and only checks for a duplicate name.
		/// </summary>
		public new ActionResponse Validate(ActionRequest request)
		{
			ActionResponse result = new ActionResponse();
			SelectRequest srequest = SelectRequest.FromRequest(request);

			Exp exp = srequest.Filter();

			// The async check starts here, and reading its Result below blocks the caller until
			// the manager answers.
			Task<bool> isTagAlreadyExists = _tagManager.IsTagNameAlreadyExistsAsync(srequest, TagId, TagName, TagGroupId, TagCategoryId);

			// A null task counts as no duplicate and leads to the success response.
			if (isTagAlreadyExists != null && isTagAlreadyExists.Result)
			{
				return ActionResponse.CreateErrorResponse("Error", TagName + " TagName Already Exists");
			}
			else
				return ActionResponse.CreateSuccessResponse("Success", null);
		}
		/// <summary>
		/// Declared with new, so it hides the base ValidateAsync instead of overriding it; only
		/// calls through a Tag-typed reference run these checks.
		/// </summary>
		public new async Task<ActionResponse> ValidateAsync(ActionRequest request)
		{
			ActionResponse result = new ActionResponse();
			SelectRequest srequest = SelectRequest.FromRequest(request);

			Exp exp = srequest.Filter();


			// Checks run in order and stop at the first failure: an empty name, then a missing
			// parent, then a duplicate name.
			if (string.IsNullOrEmpty(TagName))
			{
				return ActionResponse.CreateErrorResponse("417","TagName is Required");
			}
			// For example, TagTypeId 1 with ParentId 0 fails with "Parent TagName is Required".
			// TagTypeId 1 with ParentId 42, or any other type with ParentId 0, goes on to the
			// duplicate check.
			if(Convert.ToInt32(TagTypeId) == 1 && ParentId == 0)
			{
				return ActionResponse.CreateErrorResponse("417", "Parent TagName is Required");
			}
			// The id, name, group and category all go to the manager, which alone decides what
			// counts as a duplicate.
			bool isTagAlreadyExists = await _tagManager.IsTagNameAlreadyExistsAsync(srequest, TagId, TagName, TagGroupId, TagCategoryId);

			if (isTagAlreadyExists)
			{
				return ActionResponse.CreateErrorResponse("Error", TagName + " TagName Already Exists");
			}
			else
				return ActionResponse.CreateSuccessResponse("Success", null);
		}
	}
}
