/*
 * Maps one entry of a combined activity feed. GetQuery returns event log rows joined to their
 * event, comment and users, and unions them with user-written comments shaped into the same
 * columns. GetDefaultSort orders the result. The properties take the columns of either kind of
 * row, so on comment rows several of them hold constant filler values. __TableName returns a view
 * name rather than the table that GetQuery starts from.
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
    public class EventLog : BaseInfo, IInfo
    {

        /// <summary>
        /// Column names for filtering and lookups. ContactId matches the alias that both branches
        /// of the union give to the user column.
        /// </summary>
        public enum Property
        {
            EventLogId,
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

        public Int64 EventLogId { get; set; }

        /// <summary>
        /// The query exposes no userid column. Log rows carry the log's userid as contactid, and
        /// comment rows carry the comment's createdby as contactid.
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

        public Int64 ParentUserId { get; set; }

        public String ParentUserName { get; set; }

        /// <summary>
        /// Comes from the joined event on log rows. Comment rows carry the constant 10.
        /// </summary>
        public int EventTypeId { get; set; }

        public string AuthenticationToken { get; set; }

        public string AuthEllanoId { get; set; }

        /// <summary>
        /// CommentBody and CommentSubject are null on a log row whose commentid matches no comment,
        /// because that join is a left outer join.
        /// </summary>
        public string CommentBody { get; set; }

        public string CommentSubject { get; set; }

        /// <summary>
        /// Read from ellanocmn_users.photourl, for the log's user on log rows and for the comment's
        /// creator on comment rows.
        /// </summary>
        public string UserPhotoPath { get; set; }

        public string SecondaryTemplateNote { get; set; }
        /// <summary>
        /// Set by a constant false on every log row. On comment rows it is the comment's own flag,
        /// which the Where filter limits to false.
        /// </summary>
        public bool IsSystemGenerated { get; set; }
        /// <summary>
        /// Set by a constant 0 on log rows. On comment rows it holds the comment's parentid.
        /// </summary>
        public long ParentCommentId { get; set; }

        #region IInfo Members

        /// <summary>
        /// <para>Method returning name of the database table represented 
        /// by the <see cref="EventLog"/>
        /// </para>
        /// </summary>
        /// <returns>String representing <see cref="EventLog"/> table name</returns>
        public string __TableName
        {
            get
            {
                // This is a view name, while GetQuery builds its own union query from
                // ellanoautomation_eventlogs and ellanoautomation_comments.
                return "vw_ellanoautomation_eventloginfo";
            }
        }
        // end method TableName

        /// <summary>
        /// <para>Method returning query representing the 
        /// <see cref="EventLog"/>
        /// </para>
        /// </summary>
        /// <returns><see cref="Select"/> Query</returns>
        public override Select GetQuery()
        {
            // Unlike ActiveEventLog, the audit columns here come from the log row itself. The last
            // two entries are constants so this list matches the comment branch column for column.
            string[] cols = new string[] {
				"ellanoautomation_eventlogs.eventlogid",
                "ellanoautomation_eventlogs.userid AS contactid" ,
                "ellanoautomation_eventlogs.eventid",
                "ellanoautomation_eventlogs.oldvalue",
                "ellanoautomation_eventlogs.newvalue",
                "ellanoautomation_eventlogs.eventlogstatusid",
                "ellanoautomation_eventlogs.refid",
                "ellanoautomation_eventlogs.iconcolor",
                "ellanoautomation_eventlogs.commentid",
		        "ellanoautomation_comments.refguid AS commentrefguid",
                "ellanoautomation_comments.refid AS commentrefid",
                "ellanoautomation_comments.versionguid AS commentversionguid",
                "ellanoautomation_eventlogs.createddate",
                "ellanoautomation_eventlogs.createdby",
                "ellanoautomation_eventlogs.lastupdateddate",
                "ellanoautomation_eventlogs.lastupdatedby",
				"ellanoautomation_comments.commentsubject",
				"ellanoautomation_comments.commentbody",
                "ellanoautomation_eventlogs.ruleactionid",
                "ellanocmn_users.username",
                 "ellanocmn_users.photourl as userphotopath",
                "ellanoautomation_eventlogs.keys",
                "ellanoautomation_eventlogs.updatedcolumnname",
                "ellanoautomation_eventlogs.parentuserid",
                "parentuser.username AS parentusername",
                "ellanoautomation_events.eventtypeid",
                "ellanoautomation_eventlogs.refguid",
		        "ellanoautomation_eventlogs.authellanoid",
				"false as issystemgenerated",
				"0 as parentcommentid"
            };

            // A SQL union pairs columns by position, so both column lists hold the same 30 columns
            // in the same order. A column added to one list must be added to the other at the same
            // place. The second branch takes only comments whose issystemgenerated is false. It
            // fills log-only columns with 0 or empty strings, so every comment row has eventlogid
            // 0 and eventid 0.
            return new Select("ellanoautomation_eventlogs")
                .Columns(cols)
                .InnerJoin("ellanoautomation_events", Exp.EqColumns("ellanoautomation_eventlogs.eventid", "ellanoautomation_events.eventid"))
                .LeftOuterJoin("ellanoautomation_comments", Exp.EqColumns("ellanoautomation_eventlogs.commentid", "ellanoautomation_comments.commentid"))
                .LeftOuterJoin("ellanocmn_users", Exp.EqColumns("ellanoautomation_eventlogs.userid", "ellanocmn_users.userid"))
                .LeftOuterJoin("ellanocmn_users parentuser", Exp.EqColumns("ellanoautomation_eventlogs.parentuserid", "parentuser.userid"))
				.Union(new Select[] { 
					new Select("ellanoautomation_comments")
						.Columns( new string[]{
							"0 as eventlogid", 
							"ellanoautomation_comments.createdby as contactid", 
							"0 as eventid",
							"''as oldvalue",
							"''as newvalue",
							"3 as eventlogstatusid",
							"ellanoautomation_comments.refid",
							"'' as iconcolor",
							"ellanoautomation_comments.commentid",
							"ellanoautomation_comments.refguid as commentrefguid",
							"ellanoautomation_comments.refid as commentrefid",
							"ellanoautomation_comments.versionguid as commentversionguid",
							"ellanoautomation_comments.createddate",
							"ellanoautomation_comments.createdby",
							"ellanoautomation_comments.lastupdateddate",
							"ellanoautomation_comments.lastupdatedby",
							"ellanoautomation_comments.commentsubject",
							"ellanoautomation_comments.commentbody",
							"0 as ruleactionid",
							"ellanocmn_users.username",
							"ellanocmn_users.photourl as userphotopath",
							"'' as keys", 
							"'' as updatedcolumnname",
							"0 as parentuserid",
							"'' as parentusername",
							"10 as eventtypeid",
							"ellanoautomation_comments.refguid",
							"'' as authellanoid",
							"ellanoautomation_comments.issystemgenerated",
  							"ellanoautomation_comments.parentid as parentcommentid"
						})
						.LeftOuterJoin("ellanocmn_users", Exp.EqColumns("ellanoautomation_comments.createdby", "ellanocmn_users.userid"))
						.Where(Exp.Eq("ellanoautomation_comments.issystemgenerated",false))
				});
        }
        // end method GetQuery

        /// <summary>
        /// <para>Method returning default <see cref="EventLog"/> sorting 
        /// </para>
        /// </summary>
        /// <returns><see cref="SortList"/> representing default 
        /// <see cref="EventLog"/> query sorting</returns>
        public SortList GetDefaultSort()
        {
            SortList defaultSort = new SortList();
            // Highest eventlogid first. Every comment row has eventlogid 0, so log ids 12 and 7
            // plus two comments come back as 12, 7, then both comments. This sort does not fix the
            // order between those comments.
            defaultSort.Add(new Ellano.Data.Sorting.Sort("eventlogid", SortOrder.Descending));
            return defaultSort;
        }
        #endregion

    }
}
