using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using System;
using Ellano.Platform.Automation.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Requests
{
	/// <Summary>
	/// ConfigRule Request Class
	/// </Summary>	
	[Serializable]
	public  class ConfigRule : BaseRequest, IRequest
	{		
		
		/// <summary>
		/// Getter and Setter for Property Name ConfigRuleId of Type System.Int64
		/// </summary>
			
		public System.Int64 ConfigRuleId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ConfigRuleName of Type System.String
		/// </summary>		
		public System.String ConfigRuleName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name Notes of Type System.String
		/// </summary>		
		public System.String Notes { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name UniqueId of Type System.String
		/// </summary>		
		public System.String UniqueId { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ProviderClass of Type System.String
		/// </summary>		
		public System.String ProviderClass { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name GroupName of Type System.String
		/// </summary>		
		public System.String GroupName { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name ListUrl of Type System.String
		/// </summary>		
		public System.String ListUrl { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name CreateUrl of Type System.String
		/// </summary>		
		public System.String CreateUrl { get; set; }
		
		/// <summary>
		/// Getter and Setter for Property Name RefColumn of Type System.String
		/// </summary>		
		public System.String RefColumn { get; set; }

        /// <summary>
        /// Backing field for TagCategoryUniqueKey; the property adds no logic over it. Because the
        /// class is marked Serializable, this field is part of any binary-serialized shape.
        /// </summary>
        private UniqueKey _tagCategoryUniqueKey;
		/// <summary>
		/// Getter and Setter for Property Name TagCategoryUniqueKey of Type UniqueKey
		/// </summary>	    
		public UniqueKey TagCategoryUniqueKey { get { return _tagCategoryUniqueKey; } set { _tagCategoryUniqueKey = value; } }
		
		/// <summary>
		/// Validate the Request
		/// </summary>		
		public ActionResponse Validate(ActionRequest request)
		{			
			// Always succeeds; ConfigRuleName and ProviderClass may be null.
			return ActionResponse.CreateSuccessResponse("Success");
		}
	}
}
