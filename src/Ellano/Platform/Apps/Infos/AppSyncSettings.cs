/*
 * Describes an app's sync setting: a SyncQuery applied to one document type and one of its
 * properties. GetQuery reads EllanoSync_AppSyncSettings and inner-joins EllanoForms_DocTypes and
 * EllanoForms_DocProperties to turn ApplyForDocTypeId and ApplyForPropertyId into names.
 * GetDefaultSort orders rows by SyncSettingId, lowest first.
 */
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
namespace Ellano.Platform.Apps.Infos
{
    public class AppSyncSettings : BaseInfo, IInfo
    {
        public long SyncSettingId { get; set; }
        public long AppId { get; set; }
        public string SyncQuery { get; set; }
        public int ApplyFor { get; set; }
        public long ApplyForDocTypeId { get; set; }
        public string ApplyForDocTypeName { get; set; }
        public long ApplyForPropertyId { get; set; }
        public string ApplyForPropertyName { get; set; }
        public long FromDocTypeId { get; set; }
        public enum Property
        {
            SyncSettingId,
            AppId,
            SyncQuery,
            ApplyForDocTypeId,
            FromDocTypeId,
            ConnectedAppId,
            LinkedDocTypeId
        }
        public string __TableName
        {
            get { return "EllanoSync_AppSyncSettings"; }
        }
        public override Select GetQuery()
        {
            // The two joined names are aliased to ApplyForDocTypeName and ApplyForPropertyName,
            // which match the property names here.
            string[] selectQuery =
            {
                "EllanoSync_AppSyncSettings.SyncSettingId",
                "EllanoSync_AppSyncSettings.AppId",
                "EllanoSync_AppSyncSettings.SyncQuery",
                "EllanoSync_AppSyncSettings.ApplyFor",
                "EllanoSync_AppSyncSettings.ApplyForDocTypeId",
                "EllanoForms_DocTypes.DocTypeName as ApplyForDocTypeName",
                "EllanoSync_AppSyncSettings.ApplyForPropertyId",
                "EllanoForms_DocProperties.DocPropertyName as ApplyForPropertyName",
                "EllanoSync_AppSyncSettings.FromDocTypeId"
            };
            // Both joins are inner, so a setting whose ApplyForDocTypeId or ApplyForPropertyId has
            // no matching row is left out. FromDocTypeId is read but not joined, so no name column
            // comes with it.
            return new Select("EllanoSync_AppSyncSettings").Columns(selectQuery).InnerJoin("EllanoForms_DocTypes", Exp.EqColumns("EllanoSync_AppSyncSettings.ApplyForDocTypeId", "EllanoForms_DocTypes.DocTypeId")).InnerJoin("EllanoForms_DocProperties", Exp.EqColumns("EllanoSync_AppSyncSettings.ApplyForPropertyId", "EllanoForms_DocProperties.DocPropertyId"));
        }
        public SortList GetDefaultSort()
        {
            SortList sortQuery = new SortList();
            sortQuery.Add(new Sort("SyncSettingId", Ellano.Data.Enums.SortOrder.Asc));
            return sortQuery;
        }
    }
}
