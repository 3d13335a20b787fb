/*
 * Describes a recipient provider: a system and assembly name, a report, and the id, value and
 * display columns it uses. GetQuery names the table as a literal equal to __TableName, so a change
 * to one needs the same change to the other.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    public class RecipientProvider : BaseInfo, IInfo
    {
        #region Properties

        public long RecipientProviderId { get; set; }        
        public string RecipientName { get; set; }
        public string SystemName { get; set; }
        public string AssemblyName { get; set; }
        public long ReportId { get; set; }
        public string ColumnName { get; set; }
        public string DisplayName { get; set; }
        public string IdColumn { get; set; }
        public string ValueColumn { get; set; }
        #endregion

        #region IInfo
        public string __TableName
        {
            get { return "ellanoautomation_recipientproviders"; }
        }
        public enum Property
        {
            RecipientProviderId,
            RecipientName,
            SystemName,
            ColumnName
        }
        public override Select GetQuery()
        {
            return new Select("ellanoautomation_recipientproviders");
        }
        /// <summary>
        /// Sorts ascending by RecipientProviderId. It is marked new, so base-typed callers do not
        /// reach it.
        /// </summary>
        public new SortList GetDefaultSort()
        {
            var sorts = new SortList();
            sorts.Add(new Sort("RecipientProviderId", SortOrder.Asc));
            return sorts;
        }
        #endregion
    }
}
