/*
 * Describes a stage together with data from its stage status, its installed app, its form and the
 * app's default doc type. GetQuery joins ellano_stages to ellano_stagestatus and
 * ellano_installedapps with inner joins. It joins the forms and doc types tables with left outer
 * joins and keeps only rows whose statusid is 1. GetDefaultSort lists the stages by StageIndex,
 * ascending.
 */
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using System;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Infos
{
    public class Stage : BaseInfo, IInfo
    {
        public enum Property
        {
            StageId,
            StageName,
            Description,
            TenantId,
            InstalledAppId,
            StageStatusId,
            StageIndex,
            StageStatusName,
            ColorCode,
            ShortCode,
            ViewAll,
            ChangeAll,
            VersionGuid,
            IsDefault,
            RefStatusId,
            StatusId,
            FormId,
            IsConclusive
        }


        #region properties
        public Int32 StageIndex { get; set; }
        public string Description { get; set; }
        public string ColorCode { get; set; }
        public string ShortCode { get; set; }
        public Int64 StageStatusId { get; set; }
        public Int64 InstalledAppId { get; set; }
        public Int64 StageId { get; set; }
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        public Int32 SuccessPercentage { get; set; }
        public Int32 ReasonMandatory { get; set; }
        public bool IsForward { get; set; }
        public bool IsBackward { get; set; }
        public bool IsDefault { get; set; }
        public string StageUpdatedTable { get; set; }
        public Int64 ReasonId { get; set; }
        public string Reason { get; set; }
        /// <summary>
        /// GetQuery selects no column for this list.
        /// </summary>
        public List<StageRole> StageRoles { get; set; }
        public string StageStatusName { get; set; }
        public Int32 RefStatusId { get; set; }
        public bool IsSystemGenerated { get; set; }
        public Int64 AppKeyId { get; set; }
        public Int64 FormId { get; set; }
        public string FormName { get; set; }
        /// <summary>
        /// Taken from ellano_installedapps, so every stage of one installed app carries the same
        /// default doc type id.
        /// </summary>
        public Int64 DefaultDocTypeId { get; set; }
        /// <summary>
        /// Read through coalesce(..., ''), so this is an empty string rather than null when the app
        /// has no default doc type or the doc type row is missing.
        /// </summary>
        public string DocTypeTableName { get; set; }
        public string FormUniqueId { get; set; }
        public Int64 _Id { get; set; }
        public bool DefaultForAll { get; set; }
        public bool IsConclusive { get; set; }
        public Int32 OverDue { get; set; }        
        /// <summary>
        /// Also read from ellano_installedapps, so the flag is a per-app value that every stage of
        /// that app shares.
        /// </summary>
        public bool EnableBackwardStage { get; set; }

        public string __TableName => "vw_ellano_stageinfo";

        public override Select GetQuery()
        {
            // The status and app key fields come from ellano_stagestatus, the default doc type and
            // backward flag from ellano_installedapps, and the form name and unique id from
            // ellanoforms_forms. Everything else is read from ellano_stages itself.
            var stageColumns = new[]
            {
                "ellano_stages.stageid",
                "ellano_stages.stagename",
                "ellano_stages.description",
                "ellano_stages.tenantid",
                "ellano_stages.colorcode",
                "ellano_stages.shortcode",
                "ellano_stages.stagestatusid",
                "ellano_stages.installedappid",
                "ellano_stages.stageindex",
                "ellano_stagestatus.refstatusid",
                "ellano_stagestatus.stagestatusname",
                "ellano_stages.viewall",
                "ellano_stages.changeall",
                "ellano_stagestatus.appkeyid",
                "ellano_stagestatus.issystemgenerated",
                "ellano_stages.statusid",
                "ellano_stages.createdby",
                "ellano_stages.versionguid",
                "ellano_stages.successpercentage",
                "ellano_stages.reasonmandatory",
                "ellano_stages.isforward",
                "ellano_stages.isbackward",
                "ellano_stages.workflowid",
                "ellano_stages.isdefault",
                "ellano_stages.stageupdatedtable",
                "ellano_stages.formid",
                "ellanoforms_forms.formname",
                "ellano_installedapps.defaultdoctypeid",
                "coalesce(ellanoforms_doctypes.doctypetablename,''::varchar(200))as doctypetablename",
                "ellanoforms_forms.formuniqueid",
                "ellano_stages.defaultforall",
                "ellano_stages.isconclusive",
                "ellano_stages.overdue",
                "ellano_installedapps.enablebackwardstage"
            };

            // Inner joins on stage status and installed app drop any stage that lacks either. Left
            // joins on the form and the default doc type keep stages that have no form or doc
            // type, and their columns come back null apart from the coalesced doctypetablename.
            // The Where clause then keeps only rows whose ellano_stages.statusid equals 1.
            return new Select("ellano_stages")
                .Columns(stageColumns)
                .InnerJoin("ellano_stagestatus", Exp.EqColumns("ellano_stages.stagestatusid", "ellano_stagestatus.stagestatusid"))
                .InnerJoin("ellano_installedapps", Exp.EqColumns("ellano_stages.installedappid", "ellano_installedapps.installedappid"))
                .LeftOuterJoin("ellanoforms_forms", Exp.EqColumns("ellano_stages.formid", "ellanoforms_forms.formid"))
                .LeftOuterJoin("ellanoforms_doctypes", Exp.EqColumns("ellano_installedapps.defaultdoctypeid", "ellanoforms_doctypes.doctypeid"))
                .Where("ellano_stages.statusid", 1);
        }

        public SortList GetDefaultSort()
        {

            var result = new SortList();
            // The explicit ascending order returns stages by index, for example 1, 2, 3. Stages
            // with equal indexes have no fixed order among themselves.
            result.Add(new Sort("StageIndex", SortOrder.Asc));
            return result;
        }
        #endregion
    }
}
