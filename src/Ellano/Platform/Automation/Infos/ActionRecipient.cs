using System;

using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    /// <summary>
    /// Data object for the recipients of one rule action, with user, role and external recipients
    /// each held as a single string.
    /// </summary>
    public class ActionRecipient : BaseInfo, IInfo
    {

        public enum Property
        {
            ActionRecipientId,
            RuleActionId,

        }		// end enum Property

        public Int64 ActionRecipientId { get; set; }

        public Int64 RuleActionId { get; set; }

        /// <summary>
        /// Kept as raw text; this type does not split or check the value.
        /// </summary>
        public String UserRecipients { get; set; }

        public String RoleRecipients { get; set; }

        public String ExternalRecipients { get; set; }

        /// <summary>
        /// Returns the key column name in Pascal case, while the table columns are referred to in
        /// lower case elsewhere in this type.
        /// </summary>
        public string PrimaryColumn
        {
            get
            {
                return "ActionRecipientId";
            }
        }

        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="ActionRecipient"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="ActionRecipient"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellanoautomation_actionrecipients";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="ActionRecipient"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellanoautomation_actionrecipients");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="ActionRecipient"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="ActionRecipient"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Lowest id first.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("actionrecipientid", SortOrder.Ascending));
            return defaultSort;
        }
        #endregion

    }
}
