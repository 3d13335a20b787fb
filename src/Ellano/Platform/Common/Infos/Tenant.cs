/*
 * Describes a tenant from ellanocommon_tenants: its short code, EllanoId, database version and
 * code, base URI, instance code, service id and admin token, plus flags for template and secondary
 * tenants. The query reads every row, ordered by tenant name.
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
    public class Tenant : BaseInfo,IInfo,ICommonBaseInfo
    {
        public enum Property
        {
            /// <summary>
            /// TenantId, TenantName, StatusId and AssignedTenantId are named here with no property
            /// in this class. ConnectedTenant reads tenantname from this same table.
            /// </summary>
            TenantId, TenantName,ShortCode, EllanoId, StatusId
            ,AssignedTenantId, IsTemplateDb, IsSecondaryTenant
        }

        public bool IsTemplateDb {get;set;}
        public bool IsSecondaryTenant {get;set;}
        public string ShortCode {get;set;}
        public string EllanoId {get;set;}
        public decimal DbVersion  {get;set;}
		public string AdminAuthToken  {get;set;}
        public long DbCode {get;set;}
        public string BaseUri {get;set;}
        public string InstanceCode { get; set; }
        public int ServiceId { get; set; }

        public string __TableName => "ellanocommon_tenants";

        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Ellano.Data.Sql.Select("ellanocommon_tenants");
        }

        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("TenantName",SortOrder.Ascending));
            return sl;
        }
    }
}
