/*
 * Looks up one connected-tenant record that has support enabled, by adding that condition to the
 * caller's filter and reading it while the request is temporarily marked as a common request.
 */
using Ellano.Data.Expressions;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Data;
using System.Threading.Tasks;
using System;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.Managers;
using Ellano.Core;
using Ellano.Platform.Common.Resources;
using Ellano.Configurations;
using Ellano.Dependency;
using Ellano.Platform.Entities;
using Ellano.Data;
using Ellano.Platform.Common.Requests;
using Ellano.Data.Enums;

using Ellano.Platform.Common;


using UserConnectedTenant = Ellano.Platform.Common.Infos.UserConnectedTenant;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {

        public async Task<SelectResponse<UserConnectedTenant>> GetSupportEnableConnectedTenantAsync(SelectRequest srequest)
        {
            // The caller's flag is kept so it can be put back before returning.
            bool isCommon = srequest.IsCommonRequest;
            srequest.IsCommonRequest = true;
            var exp = srequest.Filter();
            // The condition is ANDed onto any filter the caller already set, so both must match.
            exp &= Exp.Eq(UserConnectedTenant.Property.SupportEnabled.ToString(), true);
            srequest.Filter(exp);
            var info = await this.GetSingleAsync<UserConnectedTenant>(srequest);
            // Only the common flag is restored; the added filter stays on srequest.
            srequest.IsCommonRequest = isCommon;
            return info;
        }

    }
}
