/*
 * Supplies the installed-apps menu data list: its properties describe a text-type list with no
 * query, search, contact or sort columns. GetDataAsync narrows the caller's filter to apps whose
 * IsHided value is 0, passes the request to the app manager's GetMyAppsAsync and returns that
 * call's Result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class InstalledAppsDataListProvider : BaseDataListProvider, IDataListProvider
    {
        #region Properties
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.InstalledAppsDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "InstalledAppsMenu";
        public string QueryString => "";
        public QueryType QueryType => QueryType.Text;
        public UniqueKey UniqueKey => Resources.DataLists.InstalledAppsMenu;
        public List<DataListColumn> DataListColumns { get; }
        public DataListType DataListType => DataListType.Lists;
        public string SearchColumns => "";
        public string ContactColumns => "";
        public string SortBy => "";
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        #endregion

        public override async Task<object> GetDataAsync(SelectRequest selectRequest, IDictionary<string, object> parameters)
        {
            Exp exp = selectRequest.Filter();
            // The condition is ANDed onto the caller's existing filter, so their conditions still
            // apply and only rows with IsHided equal to 0 can pass.
            exp &= Exp.Eq(InstalledApp.Property.IsHided.ToString(), 0);
            // The combined expression must be written back before the manager call, because
            // GetMyAppsAsync receives this same request object.
            selectRequest.Filter(exp);

            // The manager is resolved from the dependency container on every call.
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
            var appInfo = await appManager.GetMyAppsAsync(selectRequest);
            return appInfo.Result;
        }
    }
}
