/*
 * Loads stage reasons from ellano_stagereasons under the alias sr. An inner join on ellano_stages,
 * aliased s, adds the owning stage's name and installed app id. The reasons are ordered by
 * StageReasonId. InstalledAppId is read from the joined stage, not from the reason row.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    public class StageReason : BaseInfo, IInfo
    {
        public enum Property
        {
            StageId,
            Reason,
            StageReasonId,
            InstalledAppId,
            ReasonType
        }


        #region properties

        public Int64 StageReasonId { get; set; }

        /// <summary>
        /// Filled from s.installedappid, so a reason always reports the installed app of its stage.
        /// </summary>
        public Int64 InstalledAppId { get; set; }

        public string Reason { get; set; }
        public int ReasonType { get; set; }

        public string __TableName => "vw_ellano_stagereasons";

        public override Select GetQuery()
        {
            // Every column carries the sr or s prefix because both tables are in one statement and
            // share column names such as stageid.
            var columns = new[]
            {
                "sr.stagereasonid",
                "sr.stageid",
                "sr.reason",
                "sr.versionguid",
                "sr.statusid",
                "sr.createddate",
                "sr.createdby",
                "sr.lastupdateddate",
                "sr.lastupdatedby",
                "sr.latid",
                "sr.lngid",
                "sr.sourceid",
                "sr.ownerid",
                "sr.remoteid",
                "sr.tenantid",
                "sr.ipaddress",
                "sr.deviceid",
                "s.stagename",
                "s.installedappid",
                "sr.reasontype"
            };

            // The aliases written in these table strings are what the column list and the join
            // condition refer to, so renaming one means changing every matching prefix. Because
            // the join is inner, a reason whose stage row is missing is left out.
            return new Select("ellano_stagereasons sr")
                .Columns(columns)
                .InnerJoin("ellano_stages s", Exp.EqColumns("s.stageid", "sr.stageid"));
        }

        public SortList GetDefaultSort()
        {

            var result = new SortList();
            // The reason's own id is the only sort key, so reasons of one stage are not grouped
            // together.
            result.Add(new Sort("StageReasonId"));
            return result;
        }
        #endregion
    }
}
