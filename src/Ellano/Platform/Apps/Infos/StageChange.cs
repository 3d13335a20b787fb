/*
 * Represents one stage change of the item named by RefGuid, from OldStageId to the new stage. It
 * is loaded from ellano_stagechanges with names filled in from stages, users and stage reasons.
 * GetQuery joins ellano_stages twice, under the aliases stage and oldstage, so the new and old
 * stage names come back side by side. GetDefaultSort orders the changes by StageChangeId.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System;
using Ellano.Data.Enums;

namespace Ellano.Platform.Apps.Infos
{
    public class StageChange : BaseInfo, IInfo
    {
        public enum Property
        {
            StageId,
            InstalledAppId,
            RefGuid,
            OldStageId,
            ReasonId,
            StageChangeId,
            CommentId
        }


        #region properties
        public Int64 StageChangeId { get; set; }
        public Int64 InstalledAppId { get; set; }
        public bool OnChangeStageEventEnabled { get; set; }
        public string RefGuid { get; set; }
        public Int64 OldStageId { get; set; }
        public string Reason { get; set; }
        public string Description { get; set; }
        public Int64 ReasonId { get; set; }
        public Int32 ReasonMandatory { get; set; }
        public Int64 StageReasonId { get; set; }
        public bool IsForward { get; set; }
        public bool IsBackward { get; set; }
        public Int32 OldStageIndex { get; set; }
        public string OldStageName { get; set; }
        public Int32 NewStageIndex { get; set; }
        public string NewStageName { get; set; }
        /// <summary>
        /// Joined on lastupdatedby, so this is the name of the user who last updated the change,
        /// not of the creator.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Taken from the new stage (alias stage), not from the old one.
        /// </summary>
        public string ShortCode { get; set; }
        public Int64 CommentId { get; set; }


        public string __TableName => "vw_ellano_stagechanges";


        public override Select GetQuery()
        {
            // The AS aliases newstagename and oldstagename keep the two stagename columns apart.
            // Without them, both joined copies would return a column named stagename.
            var columns = new[]
            {
                "ellano_stagechanges.stagechangeid",
                "ellano_stagechanges.oldstageid",
                "ellano_stagechanges.stageid",
                "ellano_stagechanges.reasonid",
                "ellano_stagechanges.installedappid",
                "ellano_stagechanges.description",
                "ellano_stagechanges.refguid",
                "ellano_stagechanges.versionguid",
                "ellano_stagechanges.statusid",
                "ellano_stagechanges.createddate",
                "ellano_stagechanges.createdby",
                "ellano_stagechanges.lastupdateddate",
                "ellano_stagechanges.commentid",
                "ellano_stagechanges.lastupdatedby",
                "stage.stagename AS newstagename",
                "oldstage.stagename AS oldstagename",
                "ellanocmn_users.username",
                "stage.shortcode",
                "ellano_stagereasons.reason"
            };

            // The new stage uses an inner join, so a change that points at a missing stage is
            // dropped. The old stage, the user and the reason use left outer joins, so a change
            // whose oldstageid, lastupdatedby or reasonid has no matching row still returns, with
            // null in that name column.
            return new Select("ellano_stagechanges")
                .Columns(columns)
                .InnerJoin("ellano_stages stage", Exp.EqColumns("ellano_stagechanges.stageid", "stage.stageid"))
                .LeftOuterJoin("ellano_stages oldstage", Exp.EqColumns("ellano_stagechanges.oldstageid", "oldstage.stageid"))
                .LeftOuterJoin("ellanocmn_users", Exp.EqColumns("ellano_stagechanges.lastupdatedby", "ellanocmn_users.userid"))
                .LeftOuterJoin("ellano_stagereasons", Exp.EqColumns("ellano_stagechanges.reasonid", "ellano_stagereasons.stagereasonid"));
        }

        public SortList GetDefaultSort()
        {
            var result = new SortList();
            // The change id is the only sort key, so changes of different items are interleaved
            // rather than grouped by RefGuid.
            result.Add(new Sort("StageChangeId"));
            return result;
        }

        #endregion
    }
}
