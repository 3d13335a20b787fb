/*
 * Describes one row of the automation audit table. __TableName and GetQuery both name
 * ellanoautomation_audits, and the Property enum lists the names this info exposes. GetDefaultSort
 * orders rows by StartDate, newest first. The class holds no logic beyond these table and sort
 * definitions, and other code fills and reads its properties.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using System;
using System.Data.Common;
using Ellano.Core;
using Newtonsoft.Json;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    public class AuditProcess : NBaseInfo, IInfo
    {
        #region Properties
        public enum Property
        {
            _id,
            OldObject,
            NewObject,
            TransactionId,
            AuditStatusId,
            AuditStatusName,
            tenantid,
            Remarks,
            SyncStatusId,
            LogStatusId,
            RefGuid,
            AuditId
        }
        public string _id { get; set; }
        public string OldObject { get; set; }
        public string NewObject { get; set; }
        
        public Guid TransactionId { get; set; }
        public int AuditStatusId { get; set; }
        public string AuditStatusName { get; set; }
        public string ObjTypename { get; set; }
        public string AuthToken { get; set; }
        public string? Remarks { get; set; }
        public long RefId { get; set; }
        public bool DisableRuleAction { get; set; }
        public long InstalledAppId { get; set; }
        public string RefGuId { get; set; }
        public int SyncStatusId { get; set; }
        public int LogStatusId { get; set; }
        public string? SyncErrorLog { get; set; }
        public bool IsSyncedData { get; set; }
         #endregion
        /// <summary>
        /// This must match the table in GetQuery. Changing one without the other points the info
        /// and its query at different tables.
        /// </summary>
        public override string __TableName { get { return "ellanoautomation_audits"; } }

        public override Select GetQuery()
        {
            return new Select("ellanoautomation_audits");
        }
        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            // Descending order puts the row with the latest StartDate first.
            sort.Add(new Sort("StartDate", Ellano.Data .Enums.SortOrder.Descending));
            return sort;
        }
    }
}
