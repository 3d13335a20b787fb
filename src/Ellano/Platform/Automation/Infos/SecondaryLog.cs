/*
 * Describes a link between a document property and a property of a related document type, with a
 * priority flag and an installed app id. GetQuery reads ellanoautomation_secondarylogrelations and
 * looks up the names of both document types and both properties. It also fetches the primary key
 * column of the first document type. GetDefaultSort orders rows by relation id.
 */
using System;

using Ellano.Data;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Infos
{
    public class SecondaryLog : BaseInfo, IInfo
    {

        /// <summary>
        /// Column names for filtering and lookups, used with the spelling and casing they have.
        /// </summary>
        public enum Property
        {
			installedappid,
            ispriority,
			logrelationid,
			DocTypeId,
			DocPropertyId,
			relationdoctypeid
        }		// end enum Property

        public Int64 LogRelationId { get; set; }

        public Int64 InstalledAppId { get; set; }

        public Int64 DocTypeId { get; set; }

        public Int64 DocPropertyId { get; set; }

        /// <summary>
        /// RelationDocTypeId and RelationDocPropertyId identify the other side of the link. The
        /// query resolves their names through the aliases relationdc and relationdp.
        /// </summary>
        public Int64 RelationDocTypeId { get; set; }

        public Int64 RelationDocPropertyId { get; set; }

        public string DocPropertyName { get; set; }

        public string DocTypeName { get; set; }

        public string RelationDocTypeName { get; set; }

        public string RelationDocPropertyName { get; set; }

        /// <summary>
        /// Holds the primarykeycolumn of the document type named by DocTypeId, not of the relation
        /// document type.
        /// </summary>
        public string PkColumn { get; set; }

        public Boolean IsPriority { get; set; }

        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="SecondaryLog"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="SecondaryLog"/> table name</returns>
        public string __TableName
        {
            get
            {
                // GetQuery selects from this same table and adds joined name columns.
                return "ellanoautomation_secondarylogrelations";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="SecondaryLog"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {
            // The doctype and docproperty tables each appear twice. The relation side's names are
            // aliased as relationdoctypename and relationdocpropertyname so they stay apart from
            // the first side's doctypename and docpropertyname.
            string[] cols = new string[] {
				"ellanoautomation_secondarylogrelations.logrelationid",
				"ellanoautomation_secondarylogrelations.ispriority",
				"ellanoautomation_secondarylogrelations.installedappid",
				"ellanoautomation_secondarylogrelations.doctypeid",
				"ellanoautomation_secondarylogrelations.docpropertyid",
				"ellanoautomation_secondarylogrelations.relationdoctypeid",
				"ellanoautomation_secondarylogrelations.relationdocpropertyid",
				"ellanoforms_doctypes.doctypename",
				"relationdc.doctypename as relationdoctypename",
				"ellanoforms_docproperties.docpropertyname",
				"relationdp.docpropertyname as relationdocpropertyname",
                "ellanoforms_doctypes.primarykeycolumn as pkcolumn"
            };

            // All four joins are inner joins. A relation row is left out if any of its doctypeid,
            // relationdoctypeid, docpropertyid or relationdocpropertyid has no matching row.
            return new Select("ellanoautomation_secondarylogrelations")
                .Columns(cols)

				.InnerJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoforms_doctypes.doctypeid", "ellanoautomation_secondarylogrelations.doctypeid"))
				.InnerJoin("ellanoforms_doctypes as relationdc", Exp.EqColumns("relationdc.doctypeid", "ellanoautomation_secondarylogrelations.relationdoctypeid"))
				.InnerJoin("ellanoforms_docproperties", Exp.EqColumns("ellanoautomation_secondarylogrelations.docpropertyid", "ellanoforms_docproperties.docpropertyid"))
				.InnerJoin("ellanoforms_docproperties as relationdp", Exp.EqColumns("relationdp.docpropertyid", "ellanoautomation_secondarylogrelations.relationdocpropertyid"))

				;
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="SecondaryLog"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="SecondaryLog"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            SortList defaultSort = new SortList();
            // Highest logrelationid first: ids 3, 8 and 5 come back as 8, 5, 3.
            defaultSort.Add(new Ellano.Data.Sorting.Sort("logrelationid", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
