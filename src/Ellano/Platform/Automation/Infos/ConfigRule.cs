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
    /// Data object for one configuration rule row of ellano_configrules.
    /// </summary>
    [Serializable]
    public class ConfigRule : BaseInfo, IInfo
    {

        public enum Property
        {
            ConfigRuleId,
            ConfigRuleName,
            UniqueId,
            GroupName,
            RefColumn,
            TagCategoryId

        }		// end enum Property

        public Int64 ConfigRuleId { get; set; }

        public String ConfigRuleName { get; set; }

        public String Notes { get; set; }

        public String UniqueId { get; set; }

        /// <summary>
        /// Stored as plain text; this type does not load or check the class.
        /// </summary>
        public String ProviderClass { get; set; }

        public String GroupName { get; set; }

        public String ListUrl { get; set; }

        public String CreateUrl { get; set; }

        public String RefColumn { get; set; }

        public Int64 TagCategoryId { get; set; }

        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="ConfigRule"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="ConfigRule"/> table name</returns>
        public string __TableName
        {
            get
            {
                return "ellano_configrules";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="ConfigRule"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {

            // No column list is given, so the query returns every column of the table.
            return new Select("ellano_configrules");
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="ConfigRule"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="ConfigRule"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            // Alphabetical by rule name, ascending.
            SortList defaultSort = new SortList();
            defaultSort.Add(new Ellano.Data.Sorting.Sort("ConfigRuleName", SortOrder.Ascending));
            return defaultSort;
        }
        #endregion

    }
}
