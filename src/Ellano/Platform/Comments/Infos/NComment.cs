/*
 * Holds a comment row from ellanoautomation_comments, together with display fields such as user
 * names, photo URLs, icon settings, follower lists and event logs. GetQuery builds a plain select
 * over that table with no columns or joins. GetDefaultSort orders rows newest first by
 * CreatedDate. GetUserColumns extends the base list of user columns with two more.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Comments.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Follower = Ellano.Platform.Forms.Infos.Follower;

namespace Ellano.Platform.Comments.Infos
{
    public class NComment : BaseInfo, IInfo
    {
        public long ParentId { get; set; }
        public long InstallPageId { get; set; }
        public string Followers { get; set; }
        #region Enum
        /// <summary>
        /// Member names mirror identifiers used for comments. CreatedBy and CreatedDate are not
        /// declared in this class, so they refer to members or columns outside it.
        /// </summary>
        public enum Property
        {
            CommentId,
            RefGuid,
            CreatedBy,
            CommentTypeId,
            ContactId,
            ParentId,
            CreatedDate
        }
        #endregion
        #region Properties
        public long CommentId { get; set; }
        public string CommentBody { get; set; }
        public string CommentSubject { get; set; }
        public long FromUserId { get; set; }
        public string FromUserName { get; set; }
        public string RefGuid { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string ImageUrl { get; set; }
        public int CommentTypeId { get; set; }
        public long ContactId { get; set; }
        public int ParentCommentCount { get; set; }
        public string IconName { get; set; }
        public string IconColor { get; set; }
        public string CreatedByPhotoUrl { get; set; }
        public string MessageUrl { get; set; }
        public string DesignationName { get; set; }
        public string Notes { get; set; }
        public string FromUserPhotoUrl { get; set; }
        public string CurrentUserPhotoImage { get; set; }
        public string CreatedName { get; set; }
        public CommentType CommentType { get; set; }
        public List<string> EventLog { get; set; }
        public List<EventLog> EventLogs { get; set; }
        public string? AssignedFollowers { get; set; }
        public IEnumerable<Follower>? FollowerList { get; set; }
        public string Action { get; set; }
        #endregion
        #region Base Methods
        /// <summary>
        /// Names the same table as CommentEntity's Table attribute, but spelled in lower case.
        /// GetQuery repeats this string, so both must change together.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "ellanoautomation_comments";
            }
        }
        public override Select GetQuery()
        {
            return new Select("ellanoautomation_comments");
        }
        /// <summary>
        /// Starts from the base class's list and appends FromUserId and ToUserId, both with
        /// IsEmployee false. ToUserId is not a property of this class.
        /// </summary>
        public override List<UserColumn> GetUserColumns()
        {
            List<UserColumn> usercolumns = base.GetUserColumns();
            usercolumns.AddRange(new List<UserColumn>
            {
                new UserColumn
                {
                    ColumnName = "FromUserId",
                    IsEmployee = false
                },
                new UserColumn
                {
                    ColumnName = "ToUserId",
                    IsEmployee = false
                }
            });
            return usercolumns;
        }
        /// <summary>
        /// Builds a new SortList on each call, so a caller can change the result without affecting
        /// later calls. For example, comments created at 10:00 and 09:00 come back with the 10:00
        /// one first.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList sortlist = new SortList();
            sortlist.Add(new Sort("CreatedDate", SortOrder.Descending));
            return sortlist;
        }
        #endregion
    }
}
