/*
 * Saves call records and reads them back for the communications API, mostly as lists of
 * column-name dictionaries. A single save runs inside a request transaction: it creates or loads a
 * CallEntity, copies the request fields onto it, saves it and rereads it through GetCallAsync
 * before committing. The batch save finds the Completed stage of an installed app, matches each
 * call log to an existing active call by user and phone number, and hands each one to the single
 * save. The listing methods either build SQL text directly or wrap a stored report's query with
 * filters and pass it to GetDataFromQuery, which returns 100 rows after a given offset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Communications.Entities;
using Ellano.Platform.Apps.Managers;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Communications.Infos;
using Newtonsoft.Json;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Managers;
namespace Ellano.Platform.Communications.Managers
{
    /// <summary>
    /// Data access goes through members not declared here, such as _repository, GetSingleAsync and
    /// GetDataTableAsync, which therefore come from BaseManager.
    /// </summary>
    internal class CallManager : BaseManager, ICallManager, IManager, TelroNex.Calls.Managers.ICallManager
    {
        #region Save
        [ActionMethod(ApiName = "save Call", AppName = "communications", Description = "save Call", MethodName = "saveCall", UniqueName = "ellano_platform_communications_Calls_saveCall", ModuleName = "Calls", PackageName = "ellano")]
        public async Task<ActionResponse<Call>> SaveCallAsync(ActionRequest request, Requests.Call obj)
        {
            // A request without an identity is rejected with code 1 before any defaulting or
            // database work.
            if (request.Identity == null)
            {
                return ActionResponse<Call>.CreateErrorResponse("1", "InvalidToken");
            }
            // Defaults are filled in order: an undefined CallType becomes OutGoing first, and only
            // then is a zero CallTypeId taken from the enum, so a request with neither set is
            // stored with OutGoing's value; a nonzero CallTypeId is kept as given.
            if (obj.CallType == CallType.Undefined)
            {
                obj.CallType = CallType.OutGoing;
            }
            if (obj.CallTypeId == 0)
            {
                obj.CallTypeId = (int)obj.CallType;
            }
            CallEntity entity;
            // The save and the read-back share one transaction: srequest is built on
            // request.Transaction, so GetCallAsync sees the row just written before it is
            // committed.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                // CallId 0 means insert with a fresh entity flagged __IsNewEntity; any other id
                // loads the stored row, which is then overwritten field by field.
                if (obj.CallId == 0)
                {
                    entity = new CallEntity() { __IsNewEntity = true };
                }
                else
                {
                    entity = await _repository.GetAsync<CallEntity>(srequest, obj.CallId);
                }
                entity.UserId = obj.UserId;
                entity.CallTypeId = obj.CallTypeId;
                entity.Subject = obj.Subject;
                entity.Message = obj.Message;
                entity.AlertMeBefore = obj.AlertMeBefore;
                entity.Duration = obj.Duration;
                entity.CallDate = obj.CallDate;
                entity.PhoneNumber = obj.PhoneNumber;
                // StageId 0 counts as not given: an update keeps the stored stage and a new row
                // keeps the entity's default.
                if (obj.StageId != 0)
                    entity.StageId = obj.StageId;

                ActionResponse<CallEntity> subres = await _repository.SaveAsync(request, entity);
                // The flag is set on the caller's request and not reset here, so in
                // SaveCallsAsync, which reuses one request, every save after the first starts with
                // event logging already disabled.
                request.DisableEventLog = true;
                // From here entity is the repository's saved copy, whose __Id carries the
                // database-generated CallId used for the read-back.
                entity = subres.Result;
                SelectResponse<Call> info = await GetCallAsync(srequest, entity.__Id);
                // Commits only when requestTrans.StartedLocal is true; otherwise nothing is
                // committed here. The commit happens before the result checks below.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                // A read-back with CallId 0 is reported as error 417 even though the save was
                // already committed above.
                if (info.Result.CallId == 0)
                {
                    return ActionResponse<Call>.CreateErrorResponse("417", "Rule Action saved failed");
                }
                // Reached only with a nonzero read-back id, so the message depends on the
                // request's CallId: 0 gives Saved, anything else Updated.
                if (obj.CallId == 0 && info.Result.CallId != 0)
                {
                    return ActionResponse<Call>.CreateSuccessResponse("Call Saved Successfully", info.Result);
                }
                else
                {
                    return ActionResponse<Call>.CreateSuccessResponse("Call Updated Successfully", info.Result);
                }
            }
        }
        #endregion

        #region Save Calls
        [ActionMethod(ApiName = "To save Calls", AppName = "communications", Description = "To save Calls", MethodName = "saveCalls", UniqueName = "ellano_platform_communications_Calls_saveCalls", ModuleName = "Calls", PackageName = "ellano")]
        public async Task<ActionResponse<Call>> SaveCallsAsync(ActionRequest request, Requests.Call obj)
        {
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // stageid stays 0 when the installed app or its Completed stage is not found, and
            // SaveCallAsync ignores a 0 stage, so those saves keep the row's existing stage.
            long stageid = 0;
            var installedappinfo = await _appManager.GetInstalledAppAsync(srequest, "Galmelio_Platform_Crm_Calls_App_Calls");
            if (installedappinfo.Result != null)
            {
                var stageinfo = await _stageManager.GetStageAsync(srequest, installedappinfo.Result.InstalledAppId, "Completed");
                if (stageinfo.Result != null)
                {
                    stageid = stageinfo.Result.StageId;
                }
            }
           

            // Without an identity nothing is saved and code 1 is returned; the app and stage
            // lookups above have already run by then.
            if (request.Identity == null)
            {
                return ActionResponse<Call>.CreateErrorResponse("1", "InvalidToken");
            }           
            // Logs are saved one at a time in list order, each through SaveCallAsync with the same
            // ActionRequest.
            foreach (var callLog in obj.CallLogs)
            {
                var call = new Requests.Call();
                // An existing active call whose UserId equals the log's FromUserId and whose phone
                // number matches supplies its CallId, so SaveCallAsync updates that row instead of
                // inserting one.
                var callifo = await getCallInfo(srequest, callLog.FromUserId, callLog.PhoneNumber);
                if (callifo.Result != null)
                {
                    call.CallId = callifo.Result.CallId;
                }
                call.CallDate = callLog.CallDate;
                call.Duration = callLog.Duration;
                call.CallTypeId = callLog.CallTypeId;
                call.PhoneNumber = callLog.PhoneNumber;
                call.ToUserName = callLog.ToUserName;
                call.FromUserId = callLog.FromUserId;
                call.StageId = stageid;
                await SaveCallAsync(request, call);
            }
            return ActionResponse<Call>.CreateSuccessResponse("Call Saved Successfully", null);
        }
        #endregion

        #region Get
        [SelectMethod(ApiName = "get Call", AppName = "notificationrule", Description = "get Call", MethodName = "getCall", UniqueName = "ellano_platform_communications_calls_getcall", ModuleName = "platform", ParamName1 = "CallId", PackageName = "ellano")]
        public async Task<SelectResponse<Call>> GetCallAsync(SelectRequest request, long CallId)
        {

            // The CallId test is ANDed onto any filter already on the request, so a caller's extra
            // conditions still apply; with no filter the id test stands alone.
            Exp filter = Exp.Eq(Call.Property.CallId.ToString(), CallId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;

            return await GetSingleAsync<Call>(request.Filter(filter));

        }
        #endregion
        #region GetContact
        [SelectMethod(ApiName = "getusers", AppName = "notificationrule", Description = "get users followers", MethodName = "getuserfollowers", UniqueName = "ellano_platform_communications_calls_getusersfollowers", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<List<Dictionary<string, object>>>> GetUserFollowers(SelectRequest srequest)
        {
            var data = new List<Dictionary<string, object>>();
            // Returns the users listed in ellanocmn_followerparents under a parent id equal to the
            // caller's user id, renamed contactid and contactname; srequest.Identity must be
            // non-null or reading UserId throws.
            string query = "select userid as contactid,username as contactname from ellanocmn_users where userid in(select userid from ellanocmn_followerparents where parentid="+srequest.Identity.UserId.ToString()+")";
            var dataRecords = await GetDataTableAsync(srequest, query);
            // Rows are produced by a JSON round trip: Json.NET writes a DataTable as an array of
            // objects keyed by column name, which deserialises to one dictionary per row. With no
            // rows the result stays an empty list, not null.
            if (dataRecords != null && dataRecords.Rows.Count > 0)
            {
                string datainfo = JsonConvert.SerializeObject(dataRecords);
                data =  JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(datainfo);
            }

            return new SelectResponse<List<Dictionary<string, object>>>() { Result = data };



        }

        #endregion


        #region GetCallDataByStageAndUserid
        [SelectMethod(ApiName = "get calls data by stagename", AppName = "notificationrule", Description = "get Calls Data By Stage", MethodName = "getCallsDataByStage", UniqueName = "ellano_platform_communications_calls_getcallsdata_old", ModuleName = "platform", ParamName1 = "StageName", ParamName2 = "userid", PackageName = "ellano")]
        public async Task<SelectResponse<List<Dictionary<string, object>>>> GetCallDataByStageAndUseridAsync(SelectRequest request, string StageName, long userid)
        {
            var data= new List<Dictionary<string, object>>();
            // The innermost level joins each call to its creating user and its stage (calls
            // lacking either are dropped), finds the callee by phone number when userid is 0,
            // formats calldate as 12-hour text and labels calltypeid 1 to 4. The middle level adds
            // the callee's photo and name, falling back to the phone number; the outer level
            // replaces an empty name with the lead's contact and organization names. Rows are
            // limited to the stage name, with single quotes doubled so it stays one SQL literal,
            // and the creator, newest first.
            string query = @"select case when tousername!=''then tousername else (select concat(contactpersonname,'-',organizationname) from galmeliocrm_leads where leadid=touserid)end as tousername,callid,createddate,fromuserid,fromusername,phonenumber,touserid,photourl,duration,calldate,stageid,stagename,calltypeid,calltype from(select callid,createddate,fromuserid,fromusername,phonenumber,touserid,(select photourl from ellanocmn_users where userid=touserid)as photourl,case when touserid::text!='' then (select username from ellanocmn_users where userid=touserid) else phonenumber end as tousername,duration,calldate,stageid,stagename,calltypeid,calltype from(select c.callid,c.createddate ,c.createdby as fromuserid,us.username as fromusername,c.phonenumber,case when c.userid=0 and c.phonenumber!='' then (select userid from ellanocmn_users u where u.phonenumber=c.phonenumber) else c.userid end as touserid,duration,to_char(calldate,'DD-MM-YYYY HH12:MI AM') as calldate,c.stageid,s.stagename,c.calltypeid,case when c.calltypeid=1 then 'InComing' when c.calltypeid=2 then 'OutGoing' when c.calltypeid=3 then 'Missed' when c.calltypeid=4 then 'Rejected' end as calltype from ellanocommunications_calls c inner join ellanocmn_users us on us.userid=c.createdby inner join ellano_stages s on s.stageid=c.stageid)z where stagename='" + StageName?.Replace("'", "''") + "' and fromuserid="+userid.ToString()+" order by createddate desc)z";

            var dataRecords = await GetDataTableAsync(request, query);
            if (dataRecords != null && dataRecords.Rows.Count > 0)
            {
                string datainfo = JsonConvert.SerializeObject(dataRecords);
                 data = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(datainfo);
            }

            return new SelectResponse<List<Dictionary<string, object>>>() { Result = data };

        }
        #endregion

        #region GetParticularUserCall
        [SelectMethod(ApiName = "get particular user calls", AppName = "notificationrule", Description = "get prticular user data", MethodName = "getparticularusercalldata", UniqueName = "ellano_platform_communications_calls_getcallsdatabyuserid_old", ModuleName = "platform", ParamName1 = "userid", ParamName2 = "phonenumber", PackageName = "ellano")]
        public async Task<SelectResponse<List<Dictionary<string, object>>>> GetParticularUserCallDataAsync(SelectRequest request, long UserId, long phonenumber)
        {
            var data = new List<Dictionary<string, object>>();
            // Same query as the stage version but filtered by phone number; the long is written as
            // plain digits, so it matches only stored numbers in exactly that form, with no
            // leading zero or plus sign.
            string query = @"select case when tousername!=''then tousername else (select concat(contactpersonname,'-',organizationname) from galmeliocrm_leads where leadid=touserid)end as tousername,callid,createddate,fromuserid,fromusername,phonenumber,touserid,photourl,duration,calldate,stageid,stagename,calltypeid,calltype from(select callid,createddate,fromuserid,fromusername,phonenumber,touserid,(select photourl from ellanocmn_users where userid=touserid)as photourl,case when touserid::text!='' then (select username from ellanocmn_users where userid=touserid) else phonenumber end as tousername,duration,calldate,stageid,stagename,calltypeid,calltype from(select c.callid,c.createddate ,c.createdby as fromuserid,us.username as fromusername,c.phonenumber,case when c.userid=0 and c.phonenumber!='' then (select userid from ellanocmn_users u where u.phonenumber=c.phonenumber) else c.userid end as touserid,duration,to_char(calldate,'DD-MM-YYYY HH12:MI AM') as calldate,c.stageid,s.stagename,c.calltypeid,case when c.calltypeid=1 then 'InComing' when c.calltypeid=2 then 'OutGoing' when c.calltypeid=3 then 'Missed' when c.calltypeid=4 then 'Rejected' end as calltype from ellanocommunications_calls c inner join ellanocmn_users us on us.userid=c.createdby inner join ellano_stages s on s.stageid=c.stageid)z where  phonenumber='" + phonenumber.ToString() + "' and fromuserid=" + UserId.ToString() + " order by createddate desc)z";

            var dataRecords = await GetDataTableAsync(request, query);
            if (dataRecords != null && dataRecords.Rows.Count > 0)
            {
                string datainfo = JsonConvert.SerializeObject(dataRecords);
                data = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(datainfo);
            }

            return new SelectResponse<List<Dictionary<string, object>>>() { Result = data };

        }
        #endregion

        #region GetCallInfo
        public async Task<SelectResponse<Call>> getCallInfo(SelectRequest request, long UserId, string phonenumber)
        {
            // Matches a call whose recordstatus is Active and whose UserId and PhoneNumber both
            // equal the arguments.
            Exp exp1 = Exp.Eq(Call.Property.recordstatus.ToString(), "Active");
            Exp exp2 = Exp.Eq(Call.Property.UserId.ToString(), UserId);
            Exp exp3 = Exp.Eq(Call.Property.PhoneNumber.ToString(), phonenumber);
            Exp exp = exp1 & exp2 & exp3;
            request.Filter(exp);
            return await GetSingleAsync<Call>(request);
        }
        #endregion
        #region GetCallDataByStageAndUseridPagination
        /// <summary>
        /// Shares MethodName getparticularusercalldata with both phone-number lookups; only
        /// UniqueName tells the three apart.
        /// </summary>
        [SelectMethod(ApiName = "get particular user calls", AppName = "notificationrule", Description = "get prticular user data", MethodName = "getparticularusercalldata", UniqueName = "ellano_platform_communications__calls_getcallsdatabyuserid", ModuleName = "platform", ParamName1 = "reportuniqueid", ParamName2 = "UserId", ParamName3 = "StageName", ParamName4 = "pagesize", PackageName = "ellano")]
        public async Task<SelectResponse<List<Dictionary<string, object>>>> GetCallDataByStageAndUseridAsync(SelectRequest request,string reportuniqueid, long UserId,string StageName,int pagesize)
        {
             var data = new List<Dictionary<string, object>>();
             IReportManager _reportManager = DependencyConfig.Resolve<IReportManager>();
            var reportData = await _reportManager.GetReportAsync(request, reportuniqueid);
            // An unknown reportuniqueid leaves data as an empty list rather than an error.
            if (reportData.Result!=null)
            {
                // The report query becomes a subquery, so it must return stagename, fromuserid and
                // createddate columns; StageName has quotes doubled and UserId goes in as a
                // number.
                string query = "select * from (" + reportData.Result.ReportQuery + ")q where stagename='"+ StageName?.Replace("'", "''") + "' and fromuserid="+UserId+" order by createddate desc ";

               // pagesize is passed on as a row offset, not a page length.
               var datarow= await GetDataFromQuery(request, query,pagesize);
                data = datarow.Result;

            }
            return new SelectResponse<List<Dictionary<string, object>>>() { Result = data };

        }
        #endregion

        #region GetParticularUserCallPagination
        [SelectMethod(ApiName = "get particular user calls", AppName = "notificationrule", Description = "get prticular user data", MethodName = "getparticularusercalldata", UniqueName = "ellano_platform_communications_calls_getcallsdatabyuserid", ModuleName = "platform", ParamName1 = "reportuniqueid", ParamName2 = "phonenumber", ParamName3 = "userid", ParamName4 = "pagesize", PackageName = "ellano")]
        public async Task<SelectResponse<List<Dictionary<string, object>>>> GetParticularUserCallDataAsync(SelectRequest request, string reportuniqueid,long phonenumber,string userid,int pagesize)
        {
            var data = new List<Dictionary<string, object>>();
            IReportManager _reportManager = DependencyConfig.Resolve<IReportManager>();
            var reportData = await _reportManager.GetReportAsync(request, reportuniqueid);
            if (reportData.Result != null)
            {

                // Here the report query must return phonenumber, fromuserid and createddate;
                // fromuserid is compared with the quoted userid string, with its single quotes
                // doubled.
                string query = "select * from (" + reportData.Result.ReportQuery + ")q  where phonenumber='" + phonenumber.ToString() + "' and fromuserid='" + userid?.Replace("'", "''") + "' order by createddate desc";

                var datarow = await GetDataFromQuery(request, query, pagesize);
                data = datarow.Result;

            }
            return new SelectResponse<List<Dictionary<string, object>>>() { Result = data };

        }
        #endregion

        #region GetContact
        /// <summary>
        /// Lists one creator's rows from a stored report sorted by tousername, paged like the other
        /// report readers; a missing report yields an empty list.
        /// </summary>
        public async Task<SelectResponse<List<Dictionary<string, object>>>> GetContactsAsync(SelectRequest request, string reportuniqueid,int pagesize,long UserId)
        {
            var data = new List<Dictionary<string, object>>();
            IReportManager _reportManager = DependencyConfig.Resolve<IReportManager>();
            var reportData = await _reportManager.GetReportAsync(request, reportuniqueid);
            if (reportData.Result != null)
            {

                string query = "select * from (" + reportData.Result.ReportQuery + ")q where fromuserid="+UserId+" order by tousername asc";

                var datarow = await GetDataFromQuery(request, query, pagesize);
                data = datarow.Result;

            }
            return new SelectResponse<List<Dictionary<string, object>>>() { Result = data };

        }

        #endregion

        #region Query
        public async Task<SelectResponse<List<Dictionary<string, object>>>> GetDataFromQuery(SelectRequest srequest, string query,int pagesize)
        {
                var data = new List<Dictionary<string, object>>();
            // A null or empty query skips the database and returns an empty list.
            if (!string.IsNullOrEmpty(query))
            {
                // The query is wrapped and paged in a fixed 100-row window starting pagesize rows
                // in: pagesize 200 gives offset 200 limit 100, rows 201 to 300, so stepping
                // pagesize by 100 walks consecutive pages.
                query = "select * from ("+query+")e offset " + pagesize + " limit 100";

                var dataRecords = await GetDataTableAsync(srequest, query);

                if (dataRecords != null && dataRecords.Rows.Count > 0)
                {
                    string datainfo = JsonConvert.SerializeObject(dataRecords);
                    data = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(datainfo);
                }
            }
            return new SelectResponse<List<Dictionary<string, object>>>() { Result = data };
        }
        #endregion

        #region Conference
        /// <summary>
        /// Audio/video call from the chat hub: creates its conference room.
        /// </summary>
        public async System.Threading.Tasks.Task CreateCallAsync(Ellano.Core.Helpers.Conference.Requests.Conference obj)
        {
            // Nothing is written to the calls table here; the conference request is forwarded
            // unchanged and any exception from the helper reaches the caller.
            await Ellano.Core.Helpers.ConferenceHelper.CreateAsync(obj);
        }
        #endregion

    }
}
