/*
 * Describes a comment as it is read back, with the author's user name, photo, tenant and job
 * designation joined from the user, employee and designation tables. CommentManager filters and
 * returns this type, naming filter columns through the nested Property enum. GetQuery builds the
 * joined select, GetUserColumns adds the user-id columns, and GetDefaultSort orders results by
 * creation date. Several properties, such as Action, Followers, FollowerList and EventLog, are not
 * among the query's columns. They stay unset unless a caller fills them, as
 * GetMyCommentsByGuidAsync does for Action.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Comments.Entities;
using Ellano.Platform.Comments.Enums;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Follower = Ellano.Platform.Forms.Infos.Follower;

namespace Ellano.Platform.Comments.Infos
{
    /// <summary>
    /// Holds one comment row plus the author details from the joins; inherited members such as
    /// CreatedBy, CreatedDate and VersionGuid are used by the manager but are declared in BaseInfo.
    /// </summary>
    public class Comment : BaseInfo, IInfo
    {
        public long ParentId
        {
            get; set;
        }
        public long InstallPageId
        {
            get; set;
        }
        public string Followers
        {
            get; set;
        }
        public long CommentId
        {
            get;
            set;
        }
        public string CommentBody
        {
            get;
            set;
        }
        public string CommentSubject
        {
            get;
            set;
        }
        public long FromUserId
        {
            get;
            set;
        }
        public string FromUserName
        {
            get;
            set;
        }
        public string RefGuId
        {
            get;
            set;
        }

        public long RefId
        {
            get;
            set;
        }

        public bool IsSystemGenerated
        {
            get; set;
        }
        public string ImageUrl
        {
            get; set;
        }

        public int CommentTypeId
        {
            get;
            set;
        }

        public long ContactId
        {
            get;
            set;
        }

        public int ParentCommentCount
        {
            get;
            set;
        }
        public string IconName
        {
            get; set;
        }
        public string IconColor
        {
            get; set;
        }
        public string CreatedByPhotoUrl
        {
            get; set;
        }

        public string MessageUrl
        {
            get;
            set;
        }
        public string DesignationName
        {
            get;
            set;
        }
        public string Notes
        {
            get;
            set;
        }
        public string FromUserPhotoUrl
        {
            get;
            set;
        }
        public string CurrentUserPhotoImage
        {
            get;
            set;
        }
        public string CreatedName
        {
            get; set;
        }
        public CommentType CommentType
        {
            get;
            set;
        }

        public List<string> EventLog
        {
            get; set;
        }

        public string AssignedFollowers
        {
            get;
            set;
        }

        public IEnumerable<Follower> FollowerList
        {
            get; set;
        }
        public string Action
        {
            get;
            set;
        }
        /// <summary>
        /// Returns a fixed view name that is independent of GetQuery, which selects from the base
        /// comments table with its own joins.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "vw_EllanoAutomation_CommentsInfo";
            }
        }

        #region GetQuery

        /// <summary>
        /// Each column alias has to match a property name on this class, ignoring case, for the
        /// value to land there. For example, users.username becomes FromUserName and users.photourl
        /// becomes FromUserPhotoUrl. The subquery counts rows whose parentid equals this comment's
        /// id, so a comment with two direct replies gets ParentCommentCount 2; replies to those
        /// replies are not counted.
        /// </summary>
        public override Select GetQuery()
        {
            string[] columns = {
                "galmeliocrm_designations.designationname",
                "ellanoautomation_comments.commentid",
                "ellanoautomation_comments.commentsubject",
                "ellanoautomation_comments.commentbody",
                "ellanoautomation_comments.fromuserid",
                "ellanoautomation_comments.refguid",
                "ellanoautomation_comments.issystemgenerated",
                "ellanoautomation_comments.imageurl",
                "ellanocmn_users.username AS fromusername",
                "ellanocmn_users.tenantid",
                "ellanoautomation_comments.commenttypeid",
                "ellanoautomation_comments.parentid",
                "ellanoautomation_comments.messageurl",
                "ellanocmn_users.photourl AS fromuserphotourl",
                "ellanoautomation_comments.versionguid",
                "ellanoautomation_comments.createddate",
                "ellanoautomation_comments.createdby",
                "ellanoautomation_comments.refid",
                "( SELECT count(c2.parentid) AS expr1 FROM ellanoautomation_comments c2 WHERE c2.parentid = ellanoautomation_comments.commentid) AS parentcommentcount",
            };
            // All three joins are left outer joins, so a comment whose author has no user row, no
            // employee row or no designation is still returned, with those columns null. The
            // employee join is keyed on the user id, and the designation comes from that employee.
            return new Select("ellanoautomation_comments")
                .Columns(columns)
                .LeftOuterJoin("ellanocmn_users", Exp.EqColumns("ellanoautomation_comments.fromuserid", "ellanocmn_users.userid"))
                .LeftOuterJoin("galmeliocrm_employees con", Exp.EqColumns("con.employeeid", "ellanocmn_users.userid"))
                .LeftOuterJoin("galmeliocrm_designations", Exp.EqColumns("galmeliocrm_designations.designationid", "con.designationid"));
        }

        #endregion
        /// <summary>
        /// Extends the base list with FromUserId and ToUserId, both marked as not employee columns;
        /// ToUserId is not a property of this class.
        /// </summary>
        public override List<UserColumn> GetUserColumns()
        {
            var userColumns = base.GetUserColumns();
            userColumns.AddRange(new List<UserColumn>
            {
                new UserColumn { ColumnName = "FromUserId", IsEmployee = false },
                new UserColumn { ColumnName = "ToUserId", IsEmployee = false }
            });
            return userColumns;
        }
        /// <summary>
        /// Callers turn these members into filter column names with ToString(), so renaming a
        /// member changes the column the filter targets.
        /// </summary>
        public enum Property
        {
            CommentId,
            RefGuId,
            CreatedBy,
            CommentTypeId,
            ContactId,
            ParentId,
            CreatedDate,
            RefId,
        }
        /// <summary>
        /// Newest first: one descending sort on CreatedDate.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList
            {
                new Sort ("CreatedDate", SortOrder.Descending),
            };
        }
    }
}
