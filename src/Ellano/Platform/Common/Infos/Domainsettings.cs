using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    /// <summary>
    /// One row per domain setting, carrying its domain URL and setting type name. __TableName names
    /// the domains table because the query starts from ellanocommon_domains.
    /// </summary>
    public class Domainsettings : BaseInfo, IInfo
    {
        public enum Property
        {
            DomainId,
            DomainSettingId,
            DomainUrl,
            SettingTypeId,
            StatusId,
         
        }
        public long DomainId
        {
            set;
            get;
        }
        public string DomainUrl
        {
            set;
            get;
        }
        public long DomainSettingId
        {
            set;
            get;
        }
        public string SettingValue
        {
            set;
            get;
        }
        public string SettingValue1
        {
            set;
            get;
        }
        public string SettingValue2
        {
            set;
            get;
        }
        public long SettingTypeId
        {
            set;
            get;
        }
        public string SettingtypeName
        {
            set;
            get;
        }
        public string __TableName => "ellanocommon_domains";

        /// <summary>
        /// Both joins are inner joins. A domain with no settings returns no rows, and a setting
        /// whose type is missing from ellanocommon_settingtypes is dropped.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            // The settingtypes index column is selected so that the default sort on "index" can
            // order rows by the setting type's display position.
            string[] columns = { "ellanocommon_domains.domainid", "ellanocommon_domains.domainurl", "ellanocommon_domainsettings.domainsettingid ", "ellanocommon_domainsettings.settingvalue","ellanocommon_domainsettings.settingtypeid", "ellanocommon_domainsettings.settingvalue1","ellanocommon_domainsettings.settingvalue2","ellanocommon_settingtypes.settingtypename","ellanocommon_settingtypes.index" };
            return new Ellano.Data.Sql.Select("ellanocommon_domains")
                .Columns(columns)
                .InnerJoin("ellanocommon_domainsettings",Exp.EqColumns("ellanocommon_domains.domainid","ellanocommon_domainsettings.domainid"))
                .InnerJoin("ellanocommon_settingtypes",Exp.EqColumns("ellanocommon_domainsettings.settingtypeid","ellanocommon_settingtypes.settingtypeid"));

        }
        /// <summary>
        /// Rows come back in setting-type index order, not by domain or setting id.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("index", SortOrder.Ascending));
            return sl;
        }
    }
}
