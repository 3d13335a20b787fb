/*
 * Maps ellanocommon_supporttenants, where each row holds a support tenant id with a short code, a
 * reference guid kept as a string, and a SkipNumberValidation flag. The query reads all rows and
 * orders them by tenant name.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
namespace Ellano.Platform.Common.Infos
{
    [Serializable]
    public class SupportTenants : BaseInfo,IInfo,ICommonBaseInfo
    {
        public enum Property
        {
            /// <summary>
            /// TenantId and TenantName appear in Property but are not declared in this class.
            /// </summary>
            SupportTenantId, TenantId, TenantName,ShortCode,Refguid

        }

        public long SupportTenantId{set;get;}
		public string ShortCode {get;set;}
		public string Refguid {get;set;}
        public bool SkipNumberValidation { get; set; }

        public string __TableName => "ellanocommon_supporttenants";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_supporttenants");
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("TenantName",SortOrder.Ascending));
            return sl;
        }


    }
}
