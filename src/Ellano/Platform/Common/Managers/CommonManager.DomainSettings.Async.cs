/*
 * Looks up domains, domain settings and setting types by adding an equality condition to the
 * caller's SelectRequest filter. It then hands the request to the shared GetSingleAsync or
 * GetListAsync readers. Most methods combine the new condition with any existing filter using &=,
 * so caller conditions still apply. GetDomainSettingsAsync replaces the filter, and the two
 * unfiltered list methods pass the request on as it came. The request is changed in place.
 */
using Ellano.Data.Expressions;
using Ellano.Platform.Common.Infos;

using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;

using Ellano.Platform.Common.Requests;

using SettingType = Ellano.Platform.Common.Infos.SettingType;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {

        public async Task<SelectResponse<List<Domainsettings>>> GetDomainSettingsAsync(SelectRequest srequest, string DomainUrl)
        {
            var exp = srequest.Filter();
            // The filter just read is overwritten, not combined. Only the DomainUrl match is
            // applied, so any condition the caller set on srequest no longer limits the list.
            exp = Exp.Eq(Domainsettings.Property.DomainUrl.ToString(), DomainUrl);
            srequest.Filter(exp);
            return await this.GetListAsync<Domainsettings>(srequest);
        }
        public async Task<SelectResponse<Domains>> GetDomainsAsync(SelectRequest request, long domainid)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Domains.Property.DomainId.ToString(), domainid);
            request.Filter(exp);
            return await this.GetSingleAsync<Domains>(request);
        }
        public async Task<SelectResponse<Domains>> GetDomainsByUrlAsync(SelectRequest request, string domainurl)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Domains.Property.DomainUrl.ToString(), domainurl);
            request.Filter(exp);
            return await this.GetSingleAsync<Domains>(request);
        }

        /// <summary>
        /// settingTypeId is matched against the SettingTypeName column, so the argument is a name
        /// string.
        /// </summary>
        public async Task<SelectResponse<SettingType>> GetSettingTypeByNameAsync(SelectRequest request, string settingTypeId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(SettingType.Property.SettingTypeName.ToString(), settingTypeId);
            request.Filter(exp);
            return await this.GetSingleAsync<SettingType>(request);
        }

        public async Task<SelectResponse<SettingType>> GetSettingTypeAsync(SelectRequest request, long settingTypeId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(SettingType.Property.SettingTypeId.ToString(), settingTypeId);
            request.Filter(exp);
            return await this.GetSingleAsync<SettingType>(request);
        }

        /// <summary>
        /// Returns setting types under whatever filter the caller already set, since the filter
        /// read here is left unchanged.
        /// </summary>
        public async Task<SelectResponse<List<SettingType>>> GetSettingTypesAsync(SelectRequest request)
        {
            var exp = request.Filter();
            return await this.GetListAsync<SettingType>(request);
        }

        public async Task<SelectResponse<List<Domains>>> GetDomainsAsync(SelectRequest request)
        {
            var exp = request.Filter();
            return await this.GetListAsync<Domains>(request);
        }

        /// <summary>
        /// Both DomainId and SettingTypeId must match, and the pair is ANDed onto any existing
        /// filter. Domain 3 with setting type 7 returns the single setting for that pair.
        /// </summary>
        public async Task<SelectResponse<Domainsettings>> GetDomainSettingAsync(SelectRequest request, long domainId, long settingTypeId)
        {
            var exp = request.Filter();
            exp &= Exp.And(Exp.Eq(Domainsettings.Property.DomainId.ToString(), domainId), Exp.Eq(Domainsettings.Property.SettingTypeId.ToString(), settingTypeId));
            request.Filter(exp);
            return await this.GetSingleAsync<Domainsettings>(request);
        }

        public async Task<SelectResponse<Domainsettings>> GetDomainSettingByIdAsync(SelectRequest request, long domainSettingId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Domainsettings.Property.DomainSettingId.ToString(), domainSettingId);
            request.Filter(exp);
            return await this.GetSingleAsync<Domainsettings>(request);
        }

    }
}
