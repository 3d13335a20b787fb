/*
 * Loads stage statuses from ellano_stagestatus together with the unique id of each status's app
 * key, and orders them by RefStatusId. The class carries the Serializable attribute, so its
 * instances can go through .NET serialization as well as being filled from this query.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    [Serializable()]
    public class StageStatus : BaseInfo, IInfo
    {
        public enum Property
        {
            StageStatusId,
            StageStatusName,
            RefStatusId,
            AppkeyId,
            AppkeyName
        }


        #region properties
        public string StageStatusName { get; set; }
        public Int64 StageStatusId { get; set; }
        public Int32 RefStatusId { get; set; }
        public Int64 AppkeyId { get; set; }
        /// <summary>
        /// Holds ellano_appkeys.uniqueid, which the AS alias in GetQuery renames to appkeyname.
        /// </summary>
        public string AppkeyName { get; set; }
        public bool IsSystemGenerated { get; set; }

        public string __TableName => "vw_ellano_stagestatus";



        public override Select GetQuery()
        {
            var columns = new[]
            {
                "ellano_stagestatus.stagestatusid",
                "ellano_stagestatus.stagestatusname",
                "ellano_stagestatus.refstatusid",
                "ellano_stagestatus.appkeyid",
                "ellano_appkeys.uniqueid AS appkeyname",
                "ellano_stagestatus.issystemgenerated",
                "ellano_stagestatus.statusid",
                "ellano_stagestatus.versionguid",
                "ellano_stagestatus.createddate",
                "ellano_stagestatus.createdby",
                "ellano_stagestatus.lastupdateddate",
                "ellano_stagestatus.lastupdatedby",
                "ellano_stagestatus.latid",
                "ellano_stagestatus.lngid",
                "ellano_stagestatus.sourceid",
                "ellano_stagestatus.ownerid",
                "ellano_stagestatus.remoteid",
                "ellano_stagestatus.tenantid"
            };

            // The join on ellano_appkeys is inner, so a status whose app key row is missing is not
            // returned.
            return new Select("ellano_stagestatus")
                .Columns(columns)
                .InnerJoin("ellano_appkeys", Exp.EqColumns("ellano_stagestatus.appkeyid", "ellano_appkeys.appkeyid"));
        }

        public SortList GetDefaultSort()
        {

            var result = new SortList();
            // RefStatusId is the only sort key, so statuses that share a reference status have no
            // set order among them.
            result.Add(new Sort("RefStatusId"));
            return result;
        }

        #endregion
    }
}
