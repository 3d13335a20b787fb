/*
 * Maps a call record to its table and builds the select that reads it. Two columns are renamed in
 * the query so they fill properties with other names, and the stage name comes from the stages
 * table through a left join. Results sort by call id by default.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Infos
{
    public class Call : BaseInfo, IInfo
    {
        #region Declarations

        public enum Property
        {
            CallId,
            UserId,
            CallType,
            AlertMeBefore,
            StageName,
            FromUserId,
            PhoneNumber,
            recordstatus
        }
       
        public long CallId { get; set; }

        public long UserId { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Filled from the createdby column, which the query aliases as fromuserid.
        /// </summary>
        public long FromUserId { get; set; }

        public string Duration { get; set; }

        public DateTime CallDate { get; set; }

        /// <summary>
        /// Filled from the calltypeid column, which the query aliases as calltype; no column in
        /// GetQuery is named calltypeid, so CallTypeId is not filled by it.
        /// </summary>
        public CallType CallType { get; set; }
        public int CallTypeId { get; set; }

        public int AlertMeBefore { get; set; }

        public string PhoneNumber { get; set; }

        #endregion
        #region IInfo Implementation

        public string __TableName
        {
            get
            {
                return "ellanocommunications_calls";
            }
        }

        public override Select GetQuery()
        {
            // Every column is qualified with its table name because both joined tables have a
            // stageid column.
            string[] columns = { "ellanocommunications_calls.callid",
                                "ellanocommunications_calls.userid",
                                "ellanocommunications_calls.subject",
                                "ellanocommunications_calls.message",
                                "ellanocommunications_calls.createdby as fromuserid",
                                "ellanocommunications_calls.duration",
                                "ellanocommunications_calls.calldate",
                                "ellanocommunications_calls.calltypeid as calltype",
                                "ellanocommunications_calls.alertmebefore",
                                "ellanocommunications_calls.phonenumber",
                                "ellanocommunications_calls.versionguid",
                                "ellanocommunications_calls.stageid",
                                "ellano_stages.stagename"
            };
            // A left join keeps calls saved without a stage, with an empty stage name.
            return new Select("ellanocommunications_calls")
                 .Columns(columns)
                .LeftOuterJoin("ellano_stages", Ellano.Data.Expressions.Exp.EqColumns("ellano_stages.stageid", "ellanocommunications_calls.stageid"));
        }

        public SortList GetDefaultSort()
        {
            var sort = new SortList();
            // Sorts on CallId using the Sort constructor's default order.
            sort.Add(new Sort(nameof(CallId)));
            return sort;
        }        

        #endregion
    }
}
