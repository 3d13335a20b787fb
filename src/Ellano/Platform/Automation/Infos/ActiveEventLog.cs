/*
 * Maps one active event log entry for the data layer. The properties hold a row's values, GetQuery
 * builds the select that produces those rows, and GetDefaultSort supplies their ordering. The
 * query starts from ellanoautomation_activeeventlogs and requires a matching event row. It adds
 * comment, user and parent-user details through outer joins, so those columns can be null.
 * __TableName returns a view name rather than the table that GetQuery reads.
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
    public class ActiveEventLog : BaseInfo, IInfo
    {

        /// <summary>
        /// Column names for filtering and lookups. ContactId matches the alias that GetQuery gives
        /// to the log's userid column.
        /// </summary>
        public enum Property
        {
            ActiveEventLogId,
            ContactId,
            EventId,
            Notes,
            OldValue,
            NewValue,
            EventLogStatusId,
            RefId,
            CommentId,
            RefGuid,
            CreatedBy,
            CreatedDate,
            RefGuId,


        }		// end enum Property

        public Int64 ActiveEventLogId { get; set; }

        /// <summary>
        /// The query has no userid column under that name, because it selects the log's userid as
        /// contactid.
        /// </summary>
        public Int64 UserId { get; set; }

        public Int64 CommentId { get; set; }

        public Int64 EventId { get; set; }

        public String Notes { get; set; }

        public String NewValue { get; set; }

        public String OldValue { get; set; }

        public int EventLogStatusId { get; set; }

        public Int64 RefId { get; set; }

        public String IconColor { get; set; }

        public string RefGuId { get; set; }

        public String Keys { get; set; }

        public Int64 RuleActionId { get; set; }

        public String UpdatedColumnName { get; set; }

        public EventTemplateNote EventTemplateNote { get; set; }





        public String UserName { get; set; }

        /// <summary>
        /// ParentUserName comes from a second, aliased join to ellanocmn_users on parentuserid. It
        /// is null when ParentUserId matches no user.
        /// </summary>
        public Int64 ParentUserId { get; set; }

        public String ParentUserName { get; set; }

        /// <summary>
        /// Read from the joined ellanoautomation_events row. The inner join means every returned
        /// row has one.
        /// </summary>
        public int EventTypeId { get; set; }

        public string AuthenticationToken { get; set; }

        public string AuthEllanoId { get; set; }

        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="ActiveEventLog"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="ActiveEventLog"/> table name</returns>
        public string __TableName
        {
            get
            {
                // This is a view name, while GetQuery builds its own select from
                // ellanoautomation_activeeventlogs with joins.
                return "vw_ellanoautomation_activeeventloginfo";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="ActiveEventLog"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {
            // createddate, createdby, lastupdateddate and lastupdatedby are read from the comment
            // row, not from the log row. They are therefore null for a log entry whose commentid
            // matches no comment.
            string[] cols = new string[] {
				"ellanoautomation_activeeventlogs.activeeventlogid",
                "ellanoautomation_activeeventlogs.userid AS contactid" ,
                "ellanoautomation_activeeventlogs.eventid",
                "ellanoautomation_activeeventlogs.oldvalue",
                "ellanoautomation_activeeventlogs.newvalue",
                "ellanoautomation_activeeventlogs.eventlogstatusid",
                "ellanoautomation_activeeventlogs.refid",
                "ellanoautomation_activeeventlogs.iconcolor",
                "ellanoautomation_activeeventlogs.commentid",
		        "ellanoautomation_comments.refguid AS commentrefguid",
                "ellanoautomation_comments.refid AS commentrefid",
                "ellanoautomation_comments.versionguid AS commentversionguid",
                "ellanoautomation_comments.createddate",
                "ellanoautomation_comments.createdby",
                "ellanoautomation_comments.lastupdateddate",
                "ellanoautomation_comments.lastupdatedby",
                "ellanoautomation_activeeventlogs.ruleactionid",
                "ellanocmn_users.username",
                "ellanoautomation_activeeventlogs.keys",
                "ellanoautomation_activeeventlogs.updatedcolumnname",
                "ellanoautomation_activeeventlogs.parentuserid",
                "parentuser.username AS parentusername",
                "ellanoautomation_events.eventtypeid",
                "ellanoautomation_activeeventlogs.refguid",
                "ellanoautomation_activeeventlogs.authellanoid"
            };

            // The inner join drops any log row whose eventid has no event row. Each left outer
            // join keeps the log row and leaves that join's columns null when nothing matches.
            // ellanocmn_users is joined twice, the second time as parentuser, so the log's user
            // and its parent user can both be named in one row.
            return new Select("ellanoautomation_activeeventlogs")
                .Columns(cols)
                .InnerJoin("ellanoautomation_events", Exp.EqColumns("ellanoautomation_activeeventlogs.eventid", "ellanoautomation_events.eventid"))
                .LeftOuterJoin("ellanoautomation_comments", Exp.EqColumns("ellanoautomation_activeeventlogs.commentid", "ellanoautomation_comments.commentid"))
                .LeftOuterJoin("ellanocmn_users", Exp.EqColumns("ellanoautomation_activeeventlogs.userid", "ellanocmn_users.userid"))
                .LeftOuterJoin("ellanocmn_users parentuser", Exp.EqColumns("ellanoautomation_activeeventlogs.parentuserid", "parentuser.userid"));
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="ActiveEventLog"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="ActiveEventLog"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            SortList defaultSort = new SortList();
            // Highest activeeventlogid first: ids 4, 9 and 6 come back as 9, 6, 4.
            defaultSort.Add(new Ellano.Data.Sorting.Sort("activeeventlogid", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
