/*
 * Describes one task as read from storage; each public property pairs DataMember, for
 * data-contract serialization, with a lower-case Alias for its column. GetQuery builds the read as
 * a Select over ellanocommunications_tasks, with joins that bring in names from the creating user,
 * the priority, the series, the assigned contact, the parent task, the stage and its stage status,
 * and the user in fromuserid. GetDefaultSort orders by TaskId ascending, and the Property enum
 * lists field names. TaskId is the identity key, named both in DataProperties and by its
 * PrimaryKey attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Ellano.Data.Attribute;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Infos
{
    [DataContract]
    [Alias("vw_galmeliocommunications_taskinfo")]
    [DataProperties(MemberPK = "TaskId")]
    public partial class Task : BaseInfo, IInfo
    {
        /// <summary>
        /// The database sets this identity key; a new task leaves it at zero until insert.
        /// </summary>
        [Display(Name = "Id")]
        [DataMember]
        [Alias("taskid")]
        [PrimaryKey(IsIdentity = true)]
        public long TaskId { get; set; }
        /// <summary>
        /// SeriesId is a plain long. GetQuery takes the series name through a left join on
        /// seriesid, so a zero or unmatched id still returns the task, only without a series name.
        /// </summary>
        [DataMember]
        [Alias("seriesid")]
        public long SeriesId { get; set; }


        /// <summary>
        /// Under its defaults, the DataAnnotations Required attribute rejects a null, empty or
        /// whitespace-only Subject when validation runs.
        /// </summary>
        [Required(ErrorMessage = "RequiredValidationMessage")]
        [DataMember]
        [Alias("subject")]
        public String Subject { get; set; }

        /// <summary>
        /// Body carries no Required attribute, so a null Body passes validation.
        /// </summary>
        [DataMember]
        [Alias("body")]
        public String Body { get; set; }
        [DataMember]
        [Alias("code")]
        public string Code { get; set; }
        [DataMember]
        [Alias("installedappid")]
        public long InstalledAppId { get; set; }
        /// <summary>
        /// A long is never null, so this Required check passes for every FromUserId, zero included.
        /// The value is also the key GetQuery joins to ellanocmn_users to read fromusername.
        /// </summary>
        [Required(ErrorMessage = "RequiredValidationMessage")]

        [DataMember]
        [Alias("fromuserid")]
        public long FromUserId { get; set; }
        /// <summary>
        /// AcceptedBy and AcceptedDate are separate columns, and no logic here links them.
        /// </summary>
        [DataMember]
        [Alias("acceptedby")]
        public long AcceptedBy { get; set; }
        /// <summary>
        /// AcceptedDate is nullable, so a row with no accepteddate reads as null rather than
        /// DateTime.MinValue; ClosedDate follows the same rule.
        /// </summary>
        [DataMember]
        [Alias("accepteddate")]
        public DateTime? AcceptedDate { get; set; }
        [DataMember]
        [Alias("closeddate")]
        public DateTime? ClosedDate { get; set; }
        [DataMember]
        [Alias("taskurl")]
        public String TaskUrl { get; set; }
        /// <summary>
        /// WorkflowId, TaskStatusId, AccessTypeId, PriorityId and DelayTime are Int32 values with
        /// no enum type, so any integer is accepted.
        /// </summary>
        [DataMember]
        [Alias("workflowid")]
        public Int32 WorkflowId { get; set; }
        [DataMember]
        [Alias("taskstatusid")]
        public Int32 TaskStatusId { get; set; }
        /// <summary>
        /// RuleId and RuleActionId are longs, so an unset one reads as zero, not null.
        /// </summary>
        [DataMember]
        [Alias("ruleid")]
        public long RuleId { get; set; }
        /// <summary>
        /// GetQuery self-joins ellanocommunications_tasks under the alias
        /// ellanocommunications_tasks_1 on this id and returns the parent's subject as
        /// parenttaskname. Because that join is a left join, a task with zero or no matching parent
        /// is still returned.
        /// </summary>
        [DataMember]
        [Alias("parenttaskid")]
        public long ParentTaskId { get; set; }
        /// <summary>
        /// MaxResTime is nullable, and nothing in this class derives it from DelayTime or DueDate.
        /// </summary>
        [DataMember]
        [Alias("maxrestime")]
        public DateTime? MaxResTime { get; set; }
        /// <summary>
        /// AssignedRoles and AssignedUsers are single strings; this class does not set how several
        /// roles or users are packed into one.
        /// </summary>
        [DataMember]
        [Alias("assignedroles")]
        public String AssignedRoles { get; set; }
        [DataMember]
        [Alias("assignedusers")]
        public String AssignedUsers { get; set; }
        /// <summary>
        /// RejectStageId and ApproveStageId are plain ids. Unlike stageid, they take no part in
        /// GetQuery's joins.
        /// </summary>
        [DataMember]
        [Alias("rejectstageid")]
        public long RejectStageId { get; set; }
        [DataMember]
        [Alias("approvestageid")]
        public long ApproveStageId { get; set; }
        [DataMember]
        [Alias("delaytime")]
        public Int32 DelayTime { get; set; }
        [DataMember]
        [Alias("ruleactionid")]
        public long RuleActionId { get; set; }
        /// <summary>
        /// RefId and RefGuid are both strings, so a guid reference is carried here as text.
        /// </summary>
        [DataMember]
        [Alias("refid")]
        public string RefId { get; set; }
        [DataMember]
        [Alias("refguid")]
        public string RefGuid { get; set; }
        [DataMember]
        [Alias("accesstypeid")]
        public Int32 AccessTypeId { get; set; }
        /// <summary>
        /// StageUpdatedDate is backed by a plain field, with no logic beyond a get and set.
        /// </summary>
        DateTime stageupdateddate;
        /// <summary>
        /// Unlike the nullable dates, StageUpdatedDate reads as DateTime.MinValue when no value is
        /// set.
        /// </summary>
        [DataMember]
        [Alias("stageupdateddate")]
        public DateTime StageUpdatedDate
        {
            get { return stageupdateddate; }
            set { stageupdateddate = value; }
        }
        /// <summary>
        /// ReasonId is joined to nothing in GetQuery, so only the id is read.
        /// </summary>
        [DataMember]
        [Alias("reasonid")]
        public long ReasonId { get; set; }
        [DataMember]
        [Alias("remarks")]
        public string Remarks { get; set; }



        /// <summary>
        /// AssignTo is filled by GetQuery from the assignedto column under the name assignto;
        /// AssignedTo below is the same column read under its own name.
        /// </summary>
        [DataMember]
        [Alias("assignto")]
        public long AssignTo { get; set; }

        [DataMember]
        [Alias("imageurl")]
        public string ImageUrl { get; set; }
        /// <summary>
        /// As with FromUserId, Required cannot fail on an int, so zero passes. TaskTypeId is read
        /// straight from the task row.
        /// </summary>
        [DataMember]
        [Alias("tasktypeid")]

        [Required(ErrorMessage = "RequiredValidationMessage")]
        public int TaskTypeId { get; set; }
        /// <summary>
        /// GetQuery selects tasktype from the task row itself, so this text is stored with the
        /// task, not looked up from TaskTypeId.
        /// </summary>
        [DataMember]
        [Alias("tasktype")]
        public String TaskType { get; set; }
        /// <summary>
        /// DueDate is nullable, so a task without one stays null.
        /// </summary>
        [DataMember]
        [Alias("duedate")]
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// IsReopened is read from the task row and defaults to false when unset.
        /// </summary>
        [DataMember]
        [Alias("isreopened")]
        public Boolean IsReopened { get; set; }

        /// <summary>
        /// AssignedTo is matched to galmeliocrm_contacts.contactid, not to a user id as fromuserid
        /// and createdby are. The matched contact's contactname comes back as assigneduser.
        /// </summary>
        [DataMember]
        [Alias("assignedto")]
        public long AssignedTo { get; set; }
        /// <summary>
        /// ApprovalFormId and ApprovalFormPkId, like the reject pair below, are read as stored from
        /// the task row, with no join.
        /// </summary>
        [DataMember]
        [Alias("approvalformid")]
        public long ApprovalFormId { get; set; }
        [DataMember]
        [Alias("approvalformpkid")]
        public long ApprovalFormPkId { get; set; }
        [DataMember]
        [Alias("rejectformid")]
        public long RejectFormId { get; set; }
        [DataMember]
        [Alias("rejectformpkid")]
        public long RejectFormPkId { get; set; }
        /// <summary>
        /// ConfirmKeyText and RejectKeyText are read as stored text, and nothing here fills a
        /// default.
        /// </summary>
        [DataMember]
        [Alias("confirmkeytext")]
        public string ConfirmKeyText { get; set; }
        [DataMember]
        [Alias("rejectkeytext")]
        public string RejectKeyText { get; set; }
        /// <summary>
        /// ParentRefGuid is a string kept beside ParentTaskId, and no logic here keeps the two in
        /// step.
        /// </summary>
        [DataMember]
        [Alias("parentrefguid")]
        public string ParentRefGuid { get; set; }
        /// <summary>
        /// This Property provides/sets Task's ExecutedActionId which holds the  of DbType String
        /// </summary>
        [DataMember]
        [Alias("executedactionid")]
        public string ExecutedActionId { get; set; }


        /// <summary>
        /// StartDate and ActualStartDate are separate nullable columns, so the two can hold
        /// different values.
        /// </summary>
        [DataMember]
        [Alias("startdate")]
        public DateTime? StartDate { get; set; }


        /// <summary>
        /// Points, Duration and ActualDuration are Decimal, so they keep fractional values.
        /// </summary>
        [DataMember]
        [Alias("points")]
        public Decimal Points { get; set; }


        [DataMember]
        [Alias("followers")]
        public string Followers { get; set; }




        /// <summary>
        /// AlertTime is a string rather than a DateTime, so it is read without any date parsing.
        /// </summary>
        [DataMember]
        [Alias("alerttime")]
        public string AlertTime { get; set; }


        /// <summary>
        /// GetQuery left-joins galmeliocrm_taskpriorities on priorityid = taskpriorityid to add
        /// priorityname. An id with no match keeps only the id.
        /// </summary>
        [DataMember]
        [Alias("priorityid")]
        public Int32 PriorityId { get; set; }



        [DataMember]
        [Alias("duration")]
        public Decimal Duration { get; set; }

        [DataMember]
        [Alias("actualduration")]
        public Decimal ActualDuration { get; set; }

        /// <summary>
        /// ActualStartDate and ActualEndDate are nullable, and nothing here computes ActualDuration
        /// from them.
        /// </summary>
        [DataMember]
        [Alias("actualstartdate")]
        public DateTime? ActualStartDate { get; set; }

        [DataMember]
        [Alias("actualenddate")]
        public DateTime? ActualEndDate { get; set; }


        /// <summary>
        /// The property is AssignedUser but its alias is assignedusername, while GetQuery names the
        /// column assigneduser, so the alias and the query disagree.
        /// </summary>
        [DataMember]
        [Alias("assignedusername")]
        public string AssignedUser { get; set; }

        /// <summary>
        /// SeriesName comes from the ellano_series left join described at SeriesId, so it is empty
        /// when no series row matches.
        /// </summary>
        [DataMember]
        [Alias("seriesname")]
        public string SeriesName { get; set; }

        [DataMember]
        [Alias("taskstagename")]
        public string TaskStageName { get; set; }

        /// <summary>
        /// RefStatusId is reached only through stage then stage status, both left joins, so a task
        /// with no stage reads it as empty.
        /// </summary>
        [DataMember]
        [Alias("refstatusid")]
        public Int32 RefStatusId { get; set; }




        /// <summary>
        /// Lists StageId, which has no property here, and leaves out several stored fields such as
        /// DueDate and TaskTypeId.
        /// </summary>
        public enum Property
        {
            TaskId,
            SeriesId,
            Subject,
            Body,
            Code,
            InstalledAppId,
            FromUserId,
            AcceptedBy,
            AcceptedDate,
            ClosedDate,
            TaskUrl,
            WorkflowId,
            TaskStatusId,
            RuleId,
            ParentTaskId,
            MaxResTime,
            AssignedRoles,
            AssignedUsers,
            RejectStageId,
            ApproveStageId,
            DelayTime,
            RuleActionId,
            RefId,
            RefGuid,
            AccessTypeId,
            StageId,
            StageUpdatedDate,
            ReasonId,
            Remarks,
            AssignedTo,
            ExecutedActionId,
            StartDate,
            Points,
            Followers,
            AlertTime,
            PriorityId,
            AssignedUser,
            SeriesName,
            AssignTo,
            ImageUrl,
            RefStatusId,
            VersionGuid,
            ParentRefGuid,
            TaskStageName
        }
        /// <summary>
        /// This Property provides/sets Task's TableName which holds the Service of DbType String
        /// </summary>
        public string __TableName { get { return "vw_galmeliocommunications_taskinfo"; } }

        /// <summary>
        /// Builds a fresh SortList on each call, holding TaskId as its only sort.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            // Tasks are sorted oldest id first.
            list.Add(new Sort("TaskId", SortOrder.Ascending));
            return list;
        }
        /// <summary>
        /// GetQuery reads the tasks table and pulls names from related tables; __TableName instead
        /// names a view.
        /// </summary>
        public override Select GetQuery()
        {

            // Columns with AS give the result the name the properties' aliases look for, e.g.
            // stagename is read twice, once as taskstagename.
            String[] DefaultCols =
            {
                "ellanocommunications_tasks.duedate",
                "ellanocommunications_tasks.fromuserid",
                "ellanocommunications_tasks.tasktypeid",
                "ellanocommunications_tasks.subject",
                "ellanocommunications_tasks.body",
                "ellanocommunications_tasks.acceptedby",
                "ellanocommunications_tasks.accepteddate",
                "ellanocommunications_tasks.closeddate",
                "ellanocommunications_tasks.taskstatusid",
                "ellanocommunications_tasks.ruleid",
                "ellanocommunications_tasks.parenttaskid",
                "ellanocommunications_tasks.rejectformid",
                "ellanocommunications_tasks.rejectformpkid",
                "ellanocommunications_tasks.parentrefguid",
                "ellanocommunications_tasks.confirmkeytext",
                "ellanocommunications_tasks.rejectkeytext",
                "ellanocommunications_tasks.approvalformid",
                "ellanocommunications_tasks.approvalformpkid",
                "ellanocommunications_tasks.tasktype",
                "ellanocommunications_tasks.installedappid",
                "ellanocommunications_tasks.ruleactionid",
                "ellanocommunications_tasks.refid",
                "ellanocommunications_tasks.refguid",
                "ellanocommunications_tasks.startdate",
                "ellanocommunications_tasks.accesstypeid",
                "ellanocommunications_tasks.versionguid",
                "ellanocommunications_tasks.createddate",
                "ellanocommunications_tasks.createdby",
                "ellanocommunications_tasks.lastupdateddate",
                "ellanocommunications_tasks.lastupdatedby",
                "ellanocommunications_tasks.latid",
                "ellanocommunications_tasks.lngid",
                "ellanocommunications_tasks.sourceid",
                "ellanocommunications_tasks.ownerid",
                "ellanocommunications_tasks.remoteid",
                "ellanocommunications_tasks.tenantid",
                "ellanocommunications_tasks.statusid",
                "ellanocommunications_tasks.stageupdateddate",
                "ellanocommunications_tasks.stageid",
                "ellanocommunications_tasks.isreopened",
                "ellanocommunications_tasks.duration",
                "ellanocommunications_tasks.actualstartdate",
                "ellanocommunications_tasks.actualenddate",
                "ellanocommunications_tasks.executedactionid",
                "ellanocommunications_tasks.assignedto AS assignto",
                "ellanocommunications_tasks.assignedto",
                "ellanocommunications_tasks.remarks",
                "ellanocommunications_tasks.code",
                "ellanocommunications_tasks.alerttime",
               
                "ellanocommunications_tasks.seriesid",
                "ellanocommunications_tasks.priorityid",
            
                "galmeliocrm_taskpriorities.priorityname",
                "ellanocommunications_tasks.taskid" ,
                "ellanocommunications_tasks.taskid AS pk_id",
                "ellanocommunications_tasks_1.subject AS parenttaskname",
                "galmeliocrm_contacts_1.username AS fromusername",
                "galmeliocrm_contacts_2.contactname AS assigneduser",
                "ellano_stages.shortcode",
                "ellano_stages.colorcode",
                "ellano_stages.stagename",
               
                "ellano_stages.stagename AS taskstagename",
                "ellano_stages.stagestatusid",
                "ellano_stagestatus.refstatusid",
               
                "ellano_series.seriesname",
                "createdby.username AS createdbyname"
            };
            // Only the created-by user is an inner join, so a task whose createdby matches no user
            // row is dropped; every other join is a left join and leaves its columns empty when
            // nothing matches.
            return new Select("ellanocommunications_tasks").Columns(DefaultCols)
              .InnerJoin("ellanocmn_users createdby", Exp.EqColumns("ellanocommunications_tasks.createdby", "createdby.userid"))
              .LeftOuterJoin("galmeliocrm_taskpriorities", Exp.EqColumns("ellanocommunications_tasks.priorityid", "galmeliocrm_taskpriorities.taskpriorityid"))
              .LeftOuterJoin("ellano_series", Exp.EqColumns("ellanocommunications_tasks.seriesid", "ellano_series.seriesid"))
              .LeftOuterJoin("galmeliocrm_contacts galmeliocrm_contacts_2", Exp.EqColumns("ellanocommunications_tasks.assignedto", "galmeliocrm_contacts_2.contactid"))
              .LeftOuterJoin("ellanocommunications_tasks ellanocommunications_tasks_1", Exp.EqColumns("ellanocommunications_tasks.parenttaskid", "ellanocommunications_tasks_1.taskid"))
              .LeftOuterJoin("ellano_stages", Exp.EqColumns("ellanocommunications_tasks.stageid", "ellano_stages.stageid"))
              .LeftOuterJoin("ellano_stagestatus", Exp.EqColumns("ellano_stages.stagestatusid", "ellano_stagestatus.stagestatusid"))
              .LeftOuterJoin("ellanocmn_users galmeliocrm_contacts_1", Exp.EqColumns("ellanocommunications_tasks.fromuserid", "galmeliocrm_contacts_1.userid"));
        }
    }
}
