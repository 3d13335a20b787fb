/*
 * Declares the manager contract for utility views and providers. Views are saved from a request
 * object, deleted, and fetched per contact or by id. Providers can be refreshed, have their
 * mandatory flag updated, and be looked up by id, by system name with installed app, or all
 * together.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Sorting;
using Ellano.Platform.SystemUtility.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Requests;
using Ellano.Core;
using Ellano.Platform.SystemUtility.Infos;
using Ellano.Platform.Managers;

namespace Ellano.Platform.SystemUtility.Managers
{
	public interface ISystemUtilityManager : IManager
	{
		#region Methods
		/// <summary>
		/// Takes the request-side UtilityView and answers with the info-side UtilityView of the
		/// same name.
		/// </summary>
		ActionResponse<UtilityView> SaveUtility(ActionRequest request, Requests.UtilityView obj);
		ActionResponse DeleteUtility(ActionRequest request, Int64 UtilityViewId);
		SelectResponse<List<UtilityView>> GetUtilities(SelectRequest request, Int64 ContactId);
		SelectResponse<UtilityView> GetUtility(SelectRequest request, Int64 UtilityViewId);

		ActionResponse RefreshProviders(ActionRequest request);
		ActionResponse<UtilityProvider> UpdateProvider(ActionRequest request, Int64 UtilityProviderId, bool IsMandatory);
        SelectResponse<UtilityProvider> GetProvider(SelectRequest request, Int64 UtilityProviderId);
        SelectResponse<UtilityProvider> GetProvider(ActionRequest request, string SystemName, Int64 InstalledAppId);
        SelectResponse<List<UtilityProvider>> GetProviders(SelectRequest request);
        #endregion
    }
}
