/*
 * Base for data managers that turn a SelectRequest into rows, read either from a tenant SQL
 * database or from a document store. GetListAsync picks the store from the info type. The SQL side
 * runs through GetJsonAsync, which wraps the source as a subquery and lets GetAuthorizedQueryAsync
 * check each app's permission with CheckPermissionAsync and add follower joins through
 * GetAuthorization; it then swaps the {{rolesetting}} and {{where}} text placeholders, counts,
 * pages and returns JSON. All managers share the static contexts and timeout set once in the
 * static constructor, while per-call state lives on the request, whose filter, sort, paging,
 * RoleSetting and AppPermissionId are read and then changed or cleared along the way. A set of
 * synchronous methods repeats this flow with blocking database calls, with the differences noted
 * on them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System.Linq;
using Ellano.Platform.Data.Enums;
using System.Text.Json;
using Ellano.Platform.Managers;
using Ellano.Security.Principal;
using Ellano.Configurations;
using System.Text.RegularExpressions;

namespace Ellano.Platform.Managers
{
    public abstract class BaseManager : IManager
    {
        /// <summary>
        /// Relational context behind every SQL read, count and execute in this class. Its Dialect
        /// renders the Select objects and their parameters for execution.
        /// </summary>
        protected readonly static IDbContext _dbContext = null;
        protected readonly static IRepository _repository = null;
        protected readonly static IRepository _nsRepository = null;
        /// <summary>
        /// Document-store context, reached only by the list path for types that do not derive from
        /// BaseInfo.
        /// </summary>
        protected readonly static INsDbContext _nsdbContext = null;
        /// <summary>
        /// The 30 from the initializer is overwritten in the static constructor, which runs after
        /// the field initializers. Connections therefore get the configured timeout, not 30.
        /// </summary>
        protected readonly static int _commandTimeOut = 30;
        /// <summary>
        /// No instance state is set up; every dependency is static and shared by all derived
        /// managers.
        /// </summary>
        public BaseManager()
        {

        }
        /// <summary>
        /// Dependencies are resolved once per process, so every manager shares the same contexts
        /// and timeout.
        /// </summary>
        static BaseManager()
        {
            // These resolutions run on first use of BaseManager. If any Resolve call throws, type
            // initialization fails, and every later use of any manager throws
            // TypeInitializationException.
            _dbContext = DependencyConfig.Resolve<IDbContext>();
            _repository = DependencyConfig.Resolve<IRepository>();
            // The document-store repository is resolved by the name "NsDbRepository".
            _nsRepository = DependencyConfig.Resolve<IRepository>("NsDbRepository");
            _nsdbContext = DependencyConfig.Resolve<INsDbContext>();
            // Read only once per process, so a changed configured timeout is not picked up by
            // managers that are already loaded.
            _commandTimeOut = ConfigurationRegistry.CommandTimeOut();
        }
        /// <summary>
        /// Awaits a zero-length delay that completes at once, so callers get a finished Task with
        /// no work done.
        /// </summary>
        public async Task DoNothingAsync()
        {
            await Task.Delay(0);
        }
        /// <summary>
        /// Checks permissions irrespective of modules installed in a tenant
        /// </summary>
        public async Task<PermissionLevel> CheckPermissionAsync(SelectRequest request)
        {
            // A fresh list is passed, so the parameters this check adds and removes never touch a
            // list the caller holds.
            List<Parameter> parameters = new List<Parameter>();
            return await CheckPermissionAsync(request, "", parameters);
        }
        /// <summary>
        /// Checks permissions irrespective of modules installed in a tenant
        /// </summary>
        protected async Task<PermissionLevel> CheckPermissionAsync(SelectRequest request, string refId, List<Parameter> parameters)
        {

            // Admins return before any database call. A null Identity gets past this check but
            // would fail when UserId is read below.
            if (request.Identity != null)
            {
                if (request.Identity.IsAdmin)
                    return PermissionLevel.Admin;
            }

            // These names are added to the caller's list and later removed from it by name. They
            // must not match any parameter the caller already holds, because FindIndex removes the
            // first match it finds.
            string colRefId = "@CheckPermission_RefId";
            string colAppPermissionId = "@CheckPermission_ApppermissionId";
            string colUserId = "@CheckPermission_UserId";

            // Starts from the id already on the request. It is looked up by system name only when
            // it is 0 and a RoleSetting name is present.
            var _apppermissionid = request.AppPermissionId;
            if (!String.IsNullOrEmpty(request.RoleSetting) && request.AppPermissionId == 0)
            {
                // The looked-up id is kept in a local and not written back to the request.
                // GetAuthorizedQueryAsync, by contrast, stores it on the request.
                _apppermissionid = await GetAppPermissionAsync(request, request.RoleSetting);
            }

            // Joins role settings to the user's roles and to the app permission, so the first
            // branch yields every settingvalue the user holds through any of their roles for this
            // permission.
            string sql = "(select r.settingvalue from ellanopermissions_approlesettings r inner join ellanopermissions_userroles u on u.roleid=r.roleid inner join ellanopermissions_apppermissions a on a.apppermissionid=r.apppermissionid where a.apppermissionid="
                + colAppPermissionId + " and u.userid=" + colUserId;

            // A refId of "1" stands for the single app entry added by GetAuthorizedQueryAsync. In
            // that case, and for an empty refId, the query is not narrowed by refId.
            if (!String.IsNullOrEmpty(refId) && refId != "1")
            {
                // With a refId, only settings whose r.refId equals the app entry key are kept, so
                // settings scoped to other apps are excluded.
                sql = sql + " and r.refId=" + colRefId + ")";
                // Convert.ToInt64 throws FormatException on non-numeric text.
                // GetAuthorizedQueryAsync passes a long key's ToString, which always parses.
                parameters.Add(new Parameter(colRefId, Convert.ToInt64(refId)));
            }
            else
            {
                // Closes the parenthesised first branch so the union below attaches to the whole
                // select.
                sql += ")";
            }

            // The union adds a constant row of 1, so the query always returns at least one row.
            // Sorted descending, the first row holds the highest setting the user has. If the user
            // has no role setting, the result falls back to 1 rather than None.
            sql += " union (SELECT 1 as settingvalue)  order by settingvalue desc";

            parameters.Add(new Parameter(colAppPermissionId, _apppermissionid));
            parameters.Add(new Parameter(colUserId, request.Identity.UserId));


            // Each row comes back as a column-name-to-int dictionary. Example: a user whose roles
            // carry settings 3 and 2 gets rows 3, 2 and then the constant 1, and the method
            // returns level 3.
            ConnectionInfo connection = GetConnection(request);
            var settingvalues = await _dbContext.GetAsync<List<Dictionary<string, int>>>(connection, sql, InstructionType.Sql, parameters);
            // Stays 0 only if no rows come back, and 0 then maps to None below.
            int permionvalue= 0;
            // These parameters are removed again because the caller's list is shared across loop
            // iterations. Leaving them in place would add the same names again on the next call.
            // FindIndex returns -1 if a name is absent, and RemoveAt(-1) throws.
            parameters.RemoveAt(parameters.FindIndex(p => p.ParameterName == colAppPermissionId));
            parameters.RemoveAt(parameters.FindIndex(p => p.ParameterName == colUserId));
            if (!String.IsNullOrEmpty(refId) && refId != "1")
            {
                parameters.RemoveAt(parameters.FindIndex(p => p.ParameterName == colRefId));
            }
            // RoleSetting is cleared after use, so a later call on the same request does not look
            // up the permission again.
            request.RoleSetting = "";
            if (settingvalues != null && settingvalues.Count > 0)
            {
                // Only the first row, the highest value, is read. The key must be "settingvalue",
                // matching the alias used in both branches of the query.
                permionvalue = settingvalues[0]["settingvalue"];

            }
            // Any non-zero value is cast straight to PermissionLevel, so stored setting values
            // must match the enum's numbers. A value with no named member still casts without
            // error.
            if (permionvalue != 0)
            {
                return (PermissionLevel)permionvalue;
            }

            return PermissionLevel.None;
        }

        /// <summary>
        /// Looks up an app permission id by its system name. CheckPermissionAsync and
        /// GetAuthorizedQueryAsync both call it when a request carries a RoleSetting but no
        /// AppPermissionId.
        /// </summary>
        private async Task<long> GetAppPermissionAsync(SelectRequest request, string systemname)
        {

            Exp exp = Exp.Eq("systemname", systemname);
            Select select = new Select("ellanopermissions_apppermissions").Columns(new string[] { "apppermissionid" }).Where(exp);
            // Both the SQL text and its parameters are rendered with the builder's default
            // dialect, not _dbContext.Dialect, so the two stay consistent with each other.
            string sql = select.ToString();

            ConnectionInfo connection = GetConnection(request);
            long apppermissionid = await _dbContext.ExecuteScalarAsync<long>(connection, sql, InstructionType.Sql, select.GetParameters(SqlDialect.Default()));

            return apppermissionid;
        }

        /// <summary>
        /// installedAppRefId is handed only to the SQL path; the document-store path does not take
        /// it.
        /// </summary>
        protected async Task<SelectResponse<List<T>>> GetListAsync<T>(SelectRequest request, string installedAppRefId)
        {

            // T needs a parameterless constructor. Types derived from BaseInfo are read from SQL,
            // and all others from the document store.
            object systemInfo = Activator.CreateInstance(typeof(T));
            // The type is inspected through a throwaway instance, so any side effects in T's
            // constructor run once on every call.
            var Baseinfo = systemInfo as BaseInfo;

            if (Baseinfo != null)
                return await GetListFromSqlAsync<T>(request, installedAppRefId);
            else
                return await GetListFromNoSqlAsync<T>(request);
        }

        /// <summary>
        /// Produces the select to run and the parameter list to run it with. Admins and tenant 0
        /// skip permission checks entirely. Otherwise each app entry with a permission id is
        /// checked, and the resulting level shapes the query through GetAuthorization. The first
        /// app that yields None ends the call with a 401 response instead of a query.
        /// </summary>
        private async Task<SelectResponse<AuthorizedQuery>> GetAuthorizedQueryAsync(SelectRequest request, IDictionary<long, string> installedAppRefId, Select sqlQuery, List<Parameter> parameters, String primarykeycolumn)
        {
            Select _AuthorizedSelect = null;
            // The filter is captured up front and ANDed onto the final select at the end, after
            // any authorization joins are in place.
            Exp filter = request.GetSettings().Filter;
            List<Parameter> qryparameters = new List<Parameter>();
            try
            {
                if (request.Identity.IsAdmin)
                    request.RoleSetting = "";
                // Tenant 0 is treated like an admin here, and the query passes through with no
                // permission check. GetConnection also uses database id "0" for common requests.
                if (!request.Identity.IsAdmin && request.Identity.TenantId != 0)
                {
                    //RoleSetting
                    if (!string.IsNullOrEmpty(request.RoleSetting) && request.AppPermissionId == 0)
                    {
                        // Unlike CheckPermissionAsync, this writes the looked-up id back to the
                        // request, so the same request carries it into later calls.
                        request.AppPermissionId = await GetAppPermissionAsync(request, request.RoleSetting);
                    }

                    // When the caller passes no apps but the request names an app permission, a
                    // single entry is added under key 1. This mutates the caller's dictionary.
                    if (request.AppPermissionId != 0 && installedAppRefId.Count == 0)
                    {
                        installedAppRefId.Add(1, request.AppPermissionId.ToString());
                    }


                    // Key 0 is the marker GetJsonAsync(string) sets for the single-app call path.
                    // When it is present, or when the dictionary is empty, no permission check
                    // runs and the query passes through unchanged.
                    if (!installedAppRefId.ContainsKey(0) && installedAppRefId.Count > 0)
                    {
                        List<long> installedAppIds = new List<long>();
                        PermissionLevel level = PermissionLevel.Manager;
                        PermissionLevel lowestLevel = PermissionLevel.Manager;
                        // Fixed before the loop. The dictionary is not changed inside the loop, so
                        // Count is the same on every iteration.
                        Boolean multipleApps = installedAppRefId.Count>1;
                        // Each app entry with a value must pass its own permission check. The
                        // first entry that returns None ends the whole request with a 401
                        // response.
                        for (int i = 0; i < installedAppRefId.Count; i++)
                        {
                            Select Query = null;
                            // ElementAt enumerates the dictionary from the start on each call, so
                            // entries are visited in enumeration order and each step rewalks the
                            // earlier ones.
                            var RoleSettings = installedAppRefId.ElementAt(i);

                            if (!string.IsNullOrEmpty(RoleSettings.Value))
                            {
                                // Overwritten for each app, so after the loop the request holds
                                // the id of the last entry that had a value.
                                request.AppPermissionId = Convert.ToInt64(RoleSettings.Value);

                                // CheckPermissionAsync adds its own parameters to this shared list
                                // and removes them again, so the list ends each iteration as it
                                // began.
                                level = await CheckPermissionAsync(request, RoleSettings.Key.ToString(), parameters);
                                if (level < lowestLevel)
                                    lowestLevel = level;


                                if (level == PermissionLevel.None)
                                    return new SelectResponse<AuthorizedQuery>() { Code = "401", Status = ResponseStatus.Error, Message = "You do not have permission", Result = null };
                                else if (level != PermissionLevel.None) //This is a unique check added since the permission check for each id does not happen otherwise
                                    installedAppIds.Add(installedAppRefId.ElementAt(i).Key);
                            }
                            else
                            {
                                // An entry with an empty value skips its check. The unnarrowed
                                // query is accepted, the app id still joins the installedappid
                                // list, and level keeps its value from the previous entry, or
                                // Manager if there was none.
                                Query = sqlQuery;
                                installedAppIds.Add(installedAppRefId.ElementAt(i).Key);
                            }

                            // The authorization joins are applied only once, after the last entry.
                            // With several apps the lowest level found, at most Manager, is used, and rows are
                            // limited to the installedappid values that passed their checks.
                            if (installedAppRefId != null && installedAppRefId.Count == i + 1)
                            {
                                // Example: a single entry whose value is empty never runs a check,
                                // so level is still Manager here and the Manager follower join is
                                // applied.
                                Query = GetAuthorization(request.Identity, multipleApps? lowestLevel: level, sqlQuery, primarykeycolumn);

                                // Exp.In narrows rows through an installedappid column, which the
                                // wrapped query must therefore expose.
                                if (installedAppRefId.Count > 1)
                                    _AuthorizedSelect = Query.Where(Exp.In("installedappid", installedAppIds));
                                else
                                    _AuthorizedSelect = Query;
                            }
                            Query = null;
                        }



                    }
                    else
                    {
                        _AuthorizedSelect = sqlQuery;
                    }
                }
                else
                {
                    // Reached for admins and for tenant 0; the wrapped query runs unchanged apart
                    // from the filter below.
                    _AuthorizedSelect = sqlQuery;
                }
                //Filter
                if (filter != null)
                    _AuthorizedSelect.Where(_AuthorizedSelect.Where() & filter);
                // Parameters are read after the filter is merged, so the filter's values are among
                // them.
                qryparameters = _AuthorizedSelect.GetParameters(_dbContext.Dialect);

                if (parameters != null)
                {
                    // Query-builder parameters come first, followed by the caller's own. Both
                    // lists go to the same command, so their names must not collide.
                    parameters = qryparameters.Concat(parameters).ToList();
                }
                // This success response uses code "200"; the only error this method returns is the
                // 401 above.
                return new SelectResponse<AuthorizedQuery>() { Code = "200", Status = ResponseStatus.Success, Message = "Success", Result = new AuthorizedQuery() { Select = _AuthorizedSelect, Parameters = parameters } };
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Variant that builds one authorized select per app and combines them with Union, instead
        /// of joining once at a single level and filtering by installedappid.
        /// </summary>
        private async Task<SelectResponse<Select>> GetAuthorizedQuery_old(SelectRequest request, IDictionary<long, string> installedAppRefId, Select sqlQuery, List<Parameter> parameters, String primarykeycolumn)
        {
            Select _AuthorizedQuery = null;
            Exp filter = request.GetSettings().Filter;
            List<Parameter> qryparameters = new List<Parameter>();
            try
            {
                if (request.Identity.IsAdmin)
                    request.RoleSetting = "";
                if (!request.Identity.IsAdmin && request.Identity.TenantId != 0)
                {
                    //RoleSetting
                    if (!string.IsNullOrEmpty(request.RoleSetting) && request.AppPermissionId == 0)
                    {
                        request.AppPermissionId = await GetAppPermissionAsync(request, request.RoleSetting);
                    }

                    if (request.AppPermissionId != 0 && installedAppRefId.Count == 0)
                    {
                        installedAppRefId.Add(1, request.AppPermissionId.ToString());
                    }


                    if (!installedAppRefId.ContainsKey(0) && installedAppRefId.Count > 0)
                    {

                        for (int i = 0; i < installedAppRefId.Count; i++)
                        {
                            Select Query = null;
                            var RoleSettings = installedAppRefId.ElementAt(i);

                            if (!string.IsNullOrEmpty(RoleSettings.Value))
                            {
                                request.AppPermissionId = Convert.ToInt64(RoleSettings.Value);
                                PermissionLevel level = await CheckPermissionAsync(request, RoleSettings.Key.ToString(), parameters);
                                if (level == PermissionLevel.None)
                                    return new SelectResponse<Select>() { Code = "401", Status = ResponseStatus.Error, Message = "You do not have permission", Result = null };
                                // Here each app gets its own authorization joins at its own level,
                                // rather than one shared level for all apps.
                                Query = GetAuthorization(request.Identity, level, sqlQuery, primarykeycolumn);
                            }
                            else
                            {
                                Query = sqlQuery;
                            }

                            if (installedAppRefId.Count > 1)
                            {
                                if (_AuthorizedQuery == null)
                                {
                                    _AuthorizedQuery = Query;
                                }
                                else
                                {
                                    _AuthorizedQuery.Union(new Select[] { Query });
                                }
                            }
                            else
                                _AuthorizedQuery = Query;
                        }
                    }
                    else
                    {
                        _AuthorizedQuery = sqlQuery;
                    }
                }
                else
                {
                    _AuthorizedQuery = sqlQuery;
                }
                //Filter
                if (filter != null)
                    _AuthorizedQuery.Where(_AuthorizedQuery.Where() & filter);
                qryparameters = _AuthorizedQuery.GetParameters(_dbContext.Dialect);

                if (parameters != null)
                {
                    parameters = qryparameters.Concat(parameters).ToList();
                }
                return new SelectResponse<Select>() { Code = "200", Status = ResponseStatus.Success, Message = "Success", Result = _AuthorizedQuery }; ;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Builds the base select from the options and hands it to GetAuthorizedQueryAsync. The
        /// response it returns carries Result, Message and Status but not Code, so callers must
        /// test Status.
        /// </summary>
        private async Task<SelectResponse<AuthorizedQuery>> GetQueryAsync(SelectRequest request, IDictionary<long, string> installedAppRefId, SelectOptions options, List<Parameter> parameters)
        {
            if (request.Identity.IsAdmin)
                request.RoleSetting = "";

            // Parameters from the options replace the list passed in.
            if (options.Parameters != null)
            {
                parameters = options.Parameters;
            }
            Select sqlQuery;
            if (!string.IsNullOrEmpty(options.Query))
            {
                // The source is wrapped as a subquery, so authorization joins and filters attach
                // to an outer select rather than editing the caller's SQL.
                sqlQuery = new Select().FromQuery(options.Query).AllColumns();
            }
            else
            {
                // A plain table is rendered to SQL and then wrapped the same way as a raw query,
                // so both paths give the authorization step the same subquery shape.
                Select select = new Select().From(options.__TableName).AllColumns();
                sqlQuery = new Select().FromQuery(select.ToString()).AllColumns();
            }

            SelectResponse<AuthorizedQuery> response = await GetAuthorizedQueryAsync(request, installedAppRefId, sqlQuery, parameters, options.PrimaryKeyColumn);
            return new SelectResponse<AuthorizedQuery>() { Result = response.Result, Message = response.Message, Status = response.Status };

        }

        /// <summary>
        /// Only the presence of key 0 matters downstream. The string stored under it is not
        /// compared against anything in the authorization step.
        /// </summary>
        protected async Task<SelectResponse<Json>> GetJsonAsync(SelectRequest request, string installedAppRefId, SelectOptions options)
        {
            // GetListFromSqlAsync calls this overload with an empty string, so its dictionary
            // holds one key-0 entry with an empty value.
            Dictionary<long, string> dict = new Dictionary<long, string> { { 0, installedAppRefId } };
            return await GetJsonAsync(request, dict, options);
        }

        /// <summary>
        /// Runs the authorized query twice: once wrapped in a count(*) for the total, then paged
        /// for the rows, which come back as JSON. The placeholder handling must produce the same
        /// SQL for both, or the count would not describe the rows returned.
        /// </summary>
        protected async Task<SelectResponse<Json>> GetJsonAsync(SelectRequest request, IDictionary<long, string> installedAppRefId, SelectOptions options)
        {

            Select _finalQuery = null;
            try
            {
                List<Parameter> parameters = new List<Parameter>();
                // A new list is passed in; GetQueryAsync replaces it with options.Parameters when
                // those are set.
                SelectResponse<AuthorizedQuery> response = await GetQueryAsync(request, installedAppRefId, options, parameters);
                // Only Status is tested. A 401 from the permission check arrives here as Error,
                // and its message is passed on.
                if (response.Status == ResponseStatus.Error)
                    return new SelectResponse<Json>() { Result = null, Message = response.Message, Status = response.Status };
                _finalQuery = response.Result.Select;
                parameters = response.Result.Parameters;

                int totalRecords = 0;
                int startIndex = 0;
                int endIndex = 0;

                SelectSettings requestSettings = request.GetSettings();
                // Sorting is attached before the count query is rendered, so the count subquery
                // carries the ORDER BY as well.
                if (requestSettings.SortBy != null)
                    _finalQuery.OrderBy(requestSettings.SortBy);


                // PageSize 0 means no page limit. PageIndex is then used directly as a row offset.
                // Worked example: PageSize 20 with PageIndex 3 gives startIndex 60, endIndex 79,
                // and a maximum of 20 rows.
                if (requestSettings.PageSize == 0)
                {
                    // Example: PageSize 0 with PageIndex 5 gives startIndex 5 and endIndex 0, so
                    // an offset of 5 is applied below but no row limit.
                    startIndex = (requestSettings.PageIndex > 0) ? requestSettings.PageIndex : 0; ;
                    // totalRecords is still 0 at this point, so endIndex is always 0 on this path.
                    endIndex = totalRecords;
                }
                else
                {
                    startIndex = requestSettings.PageIndex * requestSettings.PageSize;
                    // With PageSize 1, endIndex is 1 rather than startIndex. This keeps it
                    // non-zero, so the one-row limit below is still applied on page 0.
                    endIndex = (requestSettings.PageSize > 1) ? startIndex + requestSettings.PageSize - 1 : requestSettings.PageSize;
                }



                IDbContext context = _dbContext;
                // Built once and reused for the count and the page query, so both use the same
                // database id, transaction and timeout.
                ConnectionInfo connection = GetConnection(request);
                string count = "0";
                string Joins = "";
                string RoleSettingExpStr = "";
                string ExpStr = "";
                // "{{rolesetting...}}" and "{{where}}" are text placeholders in the raw query.
                // They are detected here and substituted by GetFinalQuery after the builder
                // renders the SQL.
                bool _isRoleSettingEnabled = _finalQuery.ToString().Contains("{{rolesetting");
                // ToString without a dialect is used only to look for placeholder text; the SQL
                // that is executed is rendered with context.Dialect.
                bool _isWhere = _finalQuery.ToString().Contains("{{where}}");



                try
                {
                    //Remove Where and Rolesetting from Count Query
                    if (_isWhere)
                    {
                        // The where clause is taken out as text and removed from the builder, so
                        // the rendered SQL has no WHERE of its own. GetFinalQuery later puts this
                        // text where {{where}} sits.
                        ExpStr = _finalQuery.GetExpString();
                        _finalQuery.RemoveExp();
                    }

                    if (_isRoleSettingEnabled)
                    {
                        //Rearrange joins. to improve performance for rolesetting queries

                        Joins = _finalQuery.GetJoinsString();
                        // Builder joins, including those GetAuthorization added, are taken out as
                        // text. GetRoleSetting later puts them where the rolesetting placeholder
                        // sits.
                        if (!String.IsNullOrEmpty(Joins))
                        {
                            _finalQuery.RemoveJoins();
                            List<Parameter> stageparameters = new List<Parameter>();
                            // RoleSettingExp is merged only when the query had joins to move. With
                            // no joins, options.RoleSettingExp is ignored and its parameters are
                            // not added.
                            if (options.RoleSettingExp != null)
                            {
                                RoleSettingExpStr = options.RoleSettingExp.ToString(_dbContext.Dialect);
                                stageparameters = options.RoleSettingExp.GetParameters(_dbContext.Dialect);

                            }

                            // Stage parameters go after the query and caller parameters in the
                            // list used for both the count and the page query.
                            parameters = parameters.Concat(stageparameters).ToList();
                        }
                    }
                    //select count
                    string countquery = _finalQuery.ToString(context.Dialect);
                    // Substitution runs whenever a rolesetting or "{{where}}" placeholder is
                    // present.
                    if (_isRoleSettingEnabled || _isWhere)
                        countquery = GetFinalQuery(countquery, _isRoleSettingEnabled, Joins, RoleSettingExpStr, ExpStr, options.IsWhere);

                    // A query containing the text "no_row_count" skips the count query.
                    if (!countquery.Contains("no_row_count") && request.IsEnableCount())
                    {
                        // The substituted SQL is wrapped as derived table t, so the count sees
                        // exactly the rows the unpaged query would return.
                        countquery = "select count(*) from (" + countquery + ") t";
                        count = await context.ExecuteScalarAsync<string>(connection, countquery, InstructionType.Sql, parameters);
                    }
                    else
                    {
                        totalRecords = 1000;
                    }


                    // TryParse overwrites totalRecords. On the skip path count is still "0", so
                    // the 1000 set above ends up as 0.
                    int.TryParse(count, out totalRecords);
                }
                catch
                {
                    // If the count query fails, the error is swallowed and a large total is
                    // reported, so the page query still runs.
                    totalRecords = 100000;
                }

                //Apply paging
                bool isunlimited = request.IsUnLimited();
                // An unlimited request skips both offset and limit, whatever PageSize and
                // PageIndex say.
                if (!isunlimited)
                {
                    // An offset is set only when the window doesn't start at zero or a limit
                    // exists. endIndex is non-zero exactly when PageSize is set.
                    if (startIndex != 0 || endIndex != 0)
                    {
                        // The offset is the startIndex computed above, for example 60 for
                        // PageIndex 3 with PageSize 20.
                        _finalQuery.SetFirstResult(startIndex);
                    }
                    if (endIndex != 0)
                    {
                        // The limit is PageSize itself. endIndex only decides whether a limit is
                        // set at all.
                        _finalQuery.SetMaxResults(requestSettings.PageSize);
                    }
                }

                // Rendered after paging, so this text includes the offset and limit. Placeholder
                // substitution then runs on the paged SQL.
                string sqlquerystring = _finalQuery.ToString(_dbContext.Dialect);
                if (requestSettings.SortBy != null)
                {
                    requestSettings.SortBy.ToString(_dbContext.Dialect);
                }

                // Used as is when no placeholder was found; otherwise it is replaced by the
                // substituted form of sqlquerystring.
                string sql = _finalQuery.ToString(_dbContext.Dialect);

                if (_isRoleSettingEnabled || _isWhere)
                    sql = GetFinalQuery(sqlquerystring, _isRoleSettingEnabled, Joins, RoleSettingExpStr, ExpStr, options.IsWhere);

                // The request's filter, sort, role setting and paging are reset after use, so a
                // reused request starts clean on its next call.
                request.Filter(null);
                request.SortBy(null);
                request.RoleSetting = "";

                request.SetPaging(0, 0);

                // Success here uses code "0", unlike the "200" of the authorization step. The JSON
                // comes straight from the context with the merged parameter list.
                return new SelectResponse<Json>() { Code = "0", Status = ResponseStatus.Success, TotalRecords = totalRecords, Result = await context.GetJsonAsync(connection, sql, InstructionType.Sql, parameters) };
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Applies the two text substitutions in a fixed order: rolesetting first, then {{where}}.
        /// Example: with Joins "inner join x", no RoleSettingExpStr, ExpStr "where a=1" and IsWhere
        /// true, the placeholder becomes "inner join x where 1=1", and {{where}} becomes "and a=1".
        /// </summary>
        private string GetFinalQuery(string query, Boolean _isRoleSettingEnabled, string Joins, string RoleSettingExpStr, string ExpStr, Boolean IsWhere)
        {
            var f = query;
            if (_isRoleSettingEnabled)
            {
                // Needs the Joins and RoleSettingExpStr that the caller extracted from the builder
                // before rendering.
                f = GetRoleSetting(f, Joins, RoleSettingExpStr);
            }

            if (!String.IsNullOrEmpty(ExpStr))
            {
                // When the query already has a where clause, or the rolesetting splice wrote one,
                // the extracted "where" becomes "and". Replace acts on every occurrence of the
                // text "where".
                if (IsWhere || !string.IsNullOrEmpty(RoleSettingExpStr))
                {
                    ExpStr = ExpStr.Replace("where", "and");
                }
                f = f.Replace("{{where}}", ExpStr);
            }

            // Any "{{where}}" placeholder still present is removed, so the SQL never reaches the
            // database with it in place.
            if (f.Contains("{{where}}"))
            {
                f = f.Replace("{{where}}", "");
            }
            
            return f;
        }

        /// <summary>
        /// Runs only the count half of GetJsonAsync. It always counts, without the no_row_count or
        /// IsEnableCount checks, and it leaves the request's filter, sort, paging and RoleSetting
        /// in place.
        /// </summary>
        protected async Task<SelectResponse<Json>> GetCountAsync(SelectRequest request, IDictionary<long, string> installedAppRefId, SelectOptions options)
        {
            List<Parameter> parameters = new List<Parameter>();
            SelectResponse<AuthorizedQuery> response = await GetQueryAsync(request, installedAppRefId, options, parameters);
            if (response.Status == ResponseStatus.Error)
                return new SelectResponse<Json>() { Result = null, Message = response.Message, Status = response.Status };
            Select _finalQuery = response.Result.Select;
            parameters = response.Result.Parameters;
            string Joins = "";
            string ExpStr = "";
            string RoleSettingExpStr = "";
            bool _isRoleSettingEnabled = _finalQuery.ToString().Contains("{{rolesetting");
            bool _isWhere = _finalQuery.ToString().Contains("{{where}}");

            //Remove Where and Rolesetting from Count Query
            if (_isWhere)
            {
                ExpStr = _finalQuery.GetExpString();
                _finalQuery.RemoveExp();
            }

            if (_isRoleSettingEnabled)
            {
                //Rearrange joins. to improve performance for rolesetting queries

                Joins = _finalQuery.GetJoinsString();
                if (!String.IsNullOrEmpty(Joins))
                {
                    _finalQuery.RemoveJoins();
                    List<Parameter> stageparameters = new List<Parameter>();
                    if (options.RoleSettingExp != null)
                    {
                        RoleSettingExpStr = options.RoleSettingExp.ToString(_dbContext.Dialect);
                        stageparameters = options.RoleSettingExp.GetParameters(_dbContext.Dialect);

                    }

                    parameters = parameters.Concat(stageparameters).ToList();
                }
            }
            //select count
            string countquery = _finalQuery.ToString(_dbContext.Dialect);
            // These steps match GetFinalQuery, with IsWhere taken from the options.
            if (_isRoleSettingEnabled)
            {
                countquery = GetRoleSetting(countquery, Joins, RoleSettingExpStr);
            }
            if (!string.IsNullOrEmpty(ExpStr))
            {
                if (options.IsWhere || !string.IsNullOrEmpty(RoleSettingExpStr))
                    ExpStr = ExpStr.Replace("where", "and");
                countquery = countquery.Replace("{{where}}", ExpStr);
            }
            else
            {
                countquery = countquery.Replace("{{where}}", "");
            }
            ConnectionInfo connection = GetConnection(request);
            // No sort or paging is applied first, so the count covers every authorized row.
            countquery = "select count(*) from (" + countquery + ") t";
            long _count = 0;
            string count = await _dbContext.ExecuteScalarAsync<string>(connection, countquery, InstructionType.Sql, parameters);
            // A non-numeric or null result leaves _count at 0.
            long.TryParse(count, out _count);
            // Result is null; the count is carried only in TotalRecords.
            return new SelectResponse<Json>() { Result = null, TotalRecords = _count, Message = response.Message, Status = response.Status }; ;

        }

        protected async Task<SelectResponse<List<T>>> GetListAsync<T>(SelectRequest request)
        {
            // The empty id sends the SQL path through GetJsonAsync's key-0 dictionary, so no
            // per-app permission check runs.
            return await GetListAsync<T>(request, "");
        }

        /// <summary>
        /// Used by TenantManager only as sys tables are not installed by default.
        /// </summary>
        protected async Task<SelectResponse<T>> GetSingleAsync<T>(SelectRequest request)
        {
            // Paging is set to one row, so at most the first record is fetched. TotalRecords is
            // reported as 1 even when nothing is found.
            request.SetPaging(0, 1);
            // On the SQL path GetJsonAsync resets paging to 0,0 afterwards, so this one-row paging
            // does not linger on the request.
            var listReponse = await GetListAsync<T>(request, "");

            var response = new SelectResponse<T>()
            {
                Code = listReponse.Code,
                Errors = listReponse.Errors,
                Message = listReponse.Message,
                Status = listReponse.Status,
                TotalRecords = 1
            };

            // With no rows, Result stays default(T), which is null for reference types.
            if (listReponse.Result != null && listReponse.Result.Count > 0)
                response.Result = listReponse.Result[0];

            return response;
        }

        /// <summary>
        /// Runs the list query once per page reference id and appends each run's rows. Every run
        /// gets the same paging, so a page size of 20 with three ids can return up to 60 rows.
        /// </summary>
        protected async Task<SelectResponse<List<T>>> GetListAsync<T>(SelectRequest request, List<string> installedPageRefIds)
        {
            List<T> list = new List<T>();

            var pageSize = request.GetSettings().PageSize;
            var pageIndex = request.GetSettings().PageIndex;
            var roleSetting = request.GetSettings().RoleSetting;
            var filter = request.GetSettings().Filter;
            var sort = request.GetSettings().SortBy;

            if (installedPageRefIds != null)
            {
                foreach (var installedPageRefId in installedPageRefIds)
                {
                    // Filter, sort, paging and role setting are restored before each call, because
                    // every inner query clears them from the request.
                    request.Filter(filter).SortBy(sort).SetPaging(pageIndex, pageSize).SetRoleSetting(roleSetting);
                    SelectResponse<List<T>> li = await GetListAsync<T>(request, installedPageRefId);
                    list.AddRange(li.Result);
                }
            }
            else
            {
                // With no id list, a single run uses whatever settings the request holds at this
                // point.
                SelectResponse<List<T>> li = await GetListAsync<T>(request);
                list = li.Result;
            }

            // TotalRecords is not set on this combined response.
            return new SelectResponse<List<T>>() { Code = "0", Status = ResponseStatus.Success, Result = list };
        }

        protected async Task<DataTable> GetDataTableAsync(SelectRequest request, Select select, List<Parameter> parameters = null)
        {
            // When no parameters are given, the select's own parameters are used. A supplied list
            // replaces them entirely rather than adding to them.
            return await _dbContext.GetTableAsync(GetConnection(request), select.ToString(_dbContext.Dialect), InstructionType.Sql, parameters ?? select.GetParameters(_dbContext.Dialect));
        }

        protected async Task<DataTable> GetDataTableAsync(SelectRequest request, string sql, List<Parameter> parameters = null)
        {
            // The raw SQL runs as given, with no permission check, placeholder substitution or
            // paging.
            return await _dbContext.GetTableAsync(GetConnection(request), sql, InstructionType.Sql, parameters);
        }

        /// <summary>
        /// Follows the same authorization, placeholder and paging steps as GetJsonAsync, but runs
        /// no count, returns a DataTable and leaves the request's filter, sort and paging in place.
        /// It always wraps options.Query, so options.__TableName plays no part here.
        /// </summary>
        protected async Task<DataTable> GetAsDataTableAsync(SelectRequest request, SelectOptions options, Dictionary<long, string> installedAppRefId, List<Parameter> parameters)
        {
            String dtsql = "";

            Select squery = new Select().FromQuery(options.Query).AllColumns();
            SelectResponse<AuthorizedQuery> authorizedQuery = await GetAuthorizedQueryAsync(request, installedAppRefId, squery, parameters, options.PrimaryKeyColumn);
            // Result is null only for the 401 permission failure, which this method turns into a
            // null table.
            if (authorizedQuery.Result != null)
            {
                var Select = authorizedQuery.Result.Select;
                parameters = authorizedQuery.Result.Parameters;
                string Joins = "";
                string RoleSettingExpStr = "";
                string ExpStr = "";
                bool _isRoleSettingEnabled = Select.ToString().Contains("{{rolesetting");
                bool _isWhere = Select.ToString().Contains("{{where}}");
                if (_isWhere)
                {
                    ExpStr = Select.GetExpString();
                    Select.RemoveExp();
                }

                if (_isRoleSettingEnabled)
                {
                    //Rearrange joins. to improve performance for rolesetting queries

                    Joins = Select.GetJoinsString();
                    if (!String.IsNullOrEmpty(Joins))
                    {
                        Select.RemoveJoins();
                        List<Parameter> stageparameters = new List<Parameter>();
                        if (options.RoleSettingExp != null)
                        {
                            RoleSettingExpStr = options.RoleSettingExp.ToString(_dbContext.Dialect);
                            stageparameters = options.RoleSettingExp.GetParameters(_dbContext.Dialect);

                        }

                        // Stage parameters are appended to the authorized list, so they travel
                        // with the final query below.
                        parameters = parameters.Concat(stageparameters).ToList();
                    }
                }

                //Apply sorting
                SelectSettings requestSettings = request.GetSettings();
                if (requestSettings.SortBy != null)
                    Select.OrderBy(requestSettings.SortBy);
                //Paging
                int totalRecords = 0;
                int startIndex = 0;
                int endIndex = 0;
                // This paging arithmetic matches GetJsonAsync, including the PageSize 1 case.
                if (requestSettings.PageSize == 0)
                {
                    startIndex = (requestSettings.PageIndex > 0) ? requestSettings.PageIndex : 0; ;
                    endIndex = totalRecords;
                }
                else
                {
                    startIndex = requestSettings.PageIndex * requestSettings.PageSize;
                    endIndex = (requestSettings.PageSize > 1) ? startIndex + requestSettings.PageSize - 1 : requestSettings.PageSize;
                }

                //Apply paging
                bool isunlimited = request.IsUnLimited();
                if (!isunlimited)
                {
                    if (startIndex != 0 || endIndex != 0)
                    {
                        Select.SetFirstResult(startIndex);
                    }
                    if (endIndex != 0)
                    {
                        Select.SetMaxResults(requestSettings.PageSize);
                    }
                }

                // Rendered after paging, so substitution works on SQL that already has its offset
                // and limit.
                dtsql = Select.ToString(_dbContext.Dialect);
                if (_isRoleSettingEnabled || _isWhere)
                    dtsql = GetFinalQuery(dtsql, _isRoleSettingEnabled, Joins, RoleSettingExpStr, ExpStr, options.IsWhere);
            }
            else
            {
                return null;
            }


            // parameters is the authorized list plus any RoleSettingExp parameters merged above.
            return await _dbContext.GetTableAsync(GetConnection(request), dtsql, InstructionType.Sql, parameters);
        }

        /// <summary>
        /// Takes a raw query and key column instead of options. There is no RoleSettingExp to
        /// merge, so RoleSettingExpStr stays empty and the rolesetting placeholder gets only the
        /// moved joins followed by "where 1=1".
        /// </summary>
        protected async Task<DataTable> GetAsDataTableAsync(SelectRequest request, string query, Dictionary<long, string> installedAppRefId, List<Parameter> parameters, String primaryKeyColumn)
        {
            String dtsql = "";
            Select squery = new Select().FromQuery(query).AllColumns();
            SelectResponse<AuthorizedQuery> authorizedQuery = await GetAuthorizedQueryAsync(request, installedAppRefId, squery, parameters, primaryKeyColumn);
            // Both the response result and its select must be present; otherwise a null table is
            // returned.
            if (authorizedQuery.Result != null && authorizedQuery.Result.Select != null)
            {
                //Rearrange joins. to improve performance for rolesetting queries
                string Joins = string.Empty;
                string RoleSettingExpStr = string.Empty;
                string ExpStr = string.Empty;
                var _finalquery = authorizedQuery.Result.Select;
                var _isRoleSettingEnabled = _finalquery.ToString().Contains("{{rolesetting");
                var _isWhere = _finalquery.ToString().Contains("{{where}}");
                if (_isWhere)
                {
                    ExpStr = _finalquery.GetExpString();
                    _finalquery.RemoveExp();
                }
                if (_isRoleSettingEnabled)
                {
                    Joins = _finalquery.GetJoinsString();
                    if (!String.IsNullOrEmpty(Joins))
                    {
                        _finalquery.RemoveJoins();
                    }
                }
                // When the caller passed null, the authorization step also returns null, so the
                // list stays null.
                if (authorizedQuery.Result.Parameters != null)
                {
                    parameters = authorizedQuery.Result.Parameters;
                }
                //Apply sorting
                SelectSettings requestSettings = request.GetSettings();
                if (requestSettings.SortBy != null)
                    _finalquery.OrderBy(requestSettings.SortBy);
                //Paging
                int totalRecords = 0;
                int startIndex = 0;
                int endIndex = 0;
                if (requestSettings.PageSize == 0)
                {
                    startIndex = (requestSettings.PageIndex > 0) ? requestSettings.PageIndex : 0; ;
                    endIndex = totalRecords;
                }
                else
                {
                    // Example: PageSize 20 with PageIndex 2 gives startIndex 40 and endIndex 59.
                    // Only startIndex and PageSize reach the query.
                    startIndex = requestSettings.PageIndex * requestSettings.PageSize;
                    endIndex = startIndex + requestSettings.PageSize - 1;
                }

                //Apply paging
                bool isunlimited = request.IsUnLimited();
                if (!isunlimited)
                {
                    if (startIndex != 0 || endIndex != 0)
                    {
                        _finalquery.SetFirstResult(startIndex);
                    }
                    if (endIndex != 0)
                    {
                        _finalquery.SetMaxResults(requestSettings.PageSize);
                    }
                }
                dtsql = _finalquery.ToString(_dbContext.Dialect);
                // The condition here uses || throughout, so substitution runs for every non-admin.
                // No RoleSettingExp is merged on this path.
                if (!request.Identity.IsAdmin || _isRoleSettingEnabled || _isWhere)
                    dtsql = GetFinalQuery(dtsql, _isRoleSettingEnabled, Joins, RoleSettingExpStr, ExpStr, _isWhere);
                // GetConnectionAsync builds the same ConnectionInfo as GetConnection.
                return await _dbContext.GetTableAsync(GetConnectionAsync(request), dtsql, InstructionType.Sql, parameters);
            }
            else
            {
                return null;
            }


        }

        /// <summary>
        /// errorMessage does not appear in the result. Only the class and method names follow the
        /// fixed prefix, so ("A", "B", "c") ends in "A B".
        /// </summary>
        protected string GetErrorCodeAsync(string className, string methodName, string errorMessage)
        {
            return "Erro Code: 400 In " + className + " " + methodName;
        }

        /// <summary>
        /// Method to Return ConnectionInfo object
        /// </summary>

        protected ConnectionInfo GetConnectionAsync(Request request)
        {
            // The body is identical to GetConnection's. It does no asynchronous work and returns
            // the ConnectionInfo directly.
            string _databaseId = request.Identity.TenantId.ToString();

            //If common request, set tenant id to 0
            if (request.IsCommonRequest)
                _databaseId = "0";


            // Secure data is on if either the identity or the request enables it.
            ConnectionInfo connection = new ConnectionInfo()
            {
                DatabaseId = _databaseId,
                Transaction = request.Transaction,
                CommandTimeOut = _commandTimeOut,
                IsSecDataEnabled = request.Identity.SecDataEnabled || request.IsSecDataEnabled
            };

            return connection;
        }

        /// <summary>
        /// Reads rows through GetJsonAsync with an empty app id, so the query runs under the key-0
        /// marker with no per-app check. It then maps the JSON rows onto T.
        /// </summary>
        private async Task<SelectResponse<List<T>>> GetListFromSqlAsync<T>(SelectRequest request, string installedAppRefId)
        {
            List<T> result = new List<T>();
            object systemInfo = Activator.CreateInstance(typeof(T));
            // T must implement IInfo, or this cast throws InvalidCastException.
            IInfo iinfo = (IInfo)systemInfo;

            // When the caller gives no sort, the type's default sort is used, so paging stays in a
            // stable order.
            if (request.GetSettings().SortBy == null)
                request.SortBy(iinfo.GetDefaultSort());

            // The initial options are replaced in both branches below. A type with its own query
            // supplies the SQL text and parameters rendered in the default dialect; otherwise only
            // the table name is set, and GetQueryAsync selects all columns from it.
            SelectOptions options = new SelectOptions() { __TableName = iinfo.__TableName };
            Select query = iinfo.GetQuery();
            if (query == null)
                options = new SelectOptions() { __TableName = iinfo.__TableName };
            else
                options = new SelectOptions() { Query = query.ToString(), Parameters = query.GetParameters(SqlDialect.Default()) };


            SelectResponse<Json> res = await GetJsonAsync(request, "", options);
            if (res.Status == ResponseStatus.Success)
            {
                // An empty Data string leaves the empty list created above, so on success Result
                // is never null.
                if (!String.IsNullOrEmpty(res.Result.Data))
                    result = JsonSerializer.Deserialize<List<T>>(res.Result.Data, (new JsonSerializerOptions { PropertyNameCaseInsensitive = true, Converters = { new NullAsDefaultConverter() } }));
            }



            // On a failed call, Result is the empty list and TotalRecords comes from the failed
            // response; Code and Status are left unset.
            return new SelectResponse<List<T>>() { Result = result, TotalRecords = res.TotalRecords }; ;

        }

        /// <summary>
        /// A column of a left-joined table with no matching row comes back null; a value-type
        /// property of the info reads it as its default (the infos' queries expect this).
        /// </summary>
        private class NullAsDefaultConverter : System.Text.Json.Serialization.JsonConverterFactory
        {
            /// <summary>
            /// Plain has no converters, so the inner deserialization does not come back through
            /// this factory and recurse into itself.
            /// </summary>
            private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

            /// <summary>
            /// Only non-nullable value types are handled; Nullable&lt;T&gt; and reference types
            /// keep the serializer's usual null handling.
            /// </summary>
            public override bool CanConvert(Type type) => type.IsValueType && Nullable.GetUnderlyingType(type) == null;

            /// <summary>
            /// A closed Converter&lt;TValue&gt; is built for each value type the serializer asks
            /// about.
            /// </summary>
            public override System.Text.Json.Serialization.JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
                => (System.Text.Json.Serialization.JsonConverter)Activator.CreateInstance(typeof(Converter<>).MakeGenericType(type));

            private class Converter<TValue> : System.Text.Json.Serialization.JsonConverter<TValue>
            {
                /// <summary>
                /// HandleNull true makes the serializer pass JSON null to Read, instead of failing
                /// for a value type.
                /// </summary>
                public override bool HandleNull => true;

                /// <summary>
                /// A null token yields default, so an int reads 0 and a bool reads false. Any other
                /// token is read with Plain.
                /// </summary>
                public override TValue Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
                    => reader.TokenType == JsonTokenType.Null ? default : JsonSerializer.Deserialize<TValue>(ref reader, Plain);

                /// <summary>
                /// Writing ignores the incoming options and serializes with Plain.
                /// </summary>
                public override void Write(Utf8JsonWriter writer, TValue value, JsonSerializerOptions options) => JsonSerializer.Serialize(writer, value, Plain);
            }
        }

        /// <summary>
        /// Runs sql as a non-query on the request's connection and returns the context's int
        /// result, with no permission check.
        /// </summary>
        protected async Task<int> ExecuteAsync(SelectRequest request, string sql, List<Parameter> parameters = null)
        {
            return await _dbContext.ExecuteAsync(GetConnection(request), sql, InstructionType.Sql, parameters);
        }

        /// <summary>
        /// For a T that is neither BaseInfo nor NBaseInfo, this returns a success status with a
        /// null Result.
        /// </summary>
        private async Task<SelectResponse<List<T>>> GetListFromNoSqlAsync<T>(SelectRequest request)
        {
            object systemInfo = Activator.CreateInstance(typeof(T));
            var Baseinfo = systemInfo as NBaseInfo;
            List<T> result = null;
            if (Baseinfo != null)
            {
                ConnectionInfo connection = GetConnection(request);
                // The document store receives the filter and paging. The sort argument is passed
                // as null, and the request's sort is only cleared.
                result = await _nsdbContext.GetListAsync<T>(connection, Baseinfo.__TableName, request.GetSettings().Filter, null, request.GetSettings().PageIndex, request.GetSettings().PageSize);
                // Paging and RoleSetting are left on the request on this path, unlike the SQL
                // path, which resets them.
                request.Filter(null);
                request.SortBy(null);
            }
            return new SelectResponse<List<T>>() { Code = "0", Status = ResponseStatus.Success, Result = result };
        }
        #region old methods
        /// <summary>
        /// Blocking counterpart of CheckPermissionAsync; it builds the same query and maps the
        /// result the same way.
        /// </summary>
        public PermissionLevel CheckPermission(SelectRequest request)
        {
            List<Parameter> parameters = new List<Parameter>();
            return CheckPermission(request, "", ref parameters);
        }
        /// <summary>
        /// parameters is passed by ref but never reassigned here, so the caller's list changes only
        /// through Add and RemoveAt.
        /// </summary>
        protected PermissionLevel CheckPermission(SelectRequest request, string refId, ref List<Parameter> parameters)
        {

            if (request.Identity != null)
            {
                if (request.Identity.IsAdmin)
                    return PermissionLevel.Admin;
            }

            string colRefId = "@CheckPermission_RefId";
            string colAppPermissionId = "@CheckPermission_ApppermissionId";
            string colUserId = "@CheckPermission_UserId";

            var _apppermissionid = request.AppPermissionId;
            if (!String.IsNullOrEmpty(request.RoleSetting) && request.AppPermissionId == 0)
            {
                // As in the async version, the looked-up id stays local and is not stored on the
                // request.
                _apppermissionid = GetAppPermission(request, request.RoleSetting);
            }
            string sql = "(select r.settingvalue from ellanopermissions_approlesettings r inner join ellanopermissions_userroles u on u.roleid=r.roleid inner join ellanopermissions_apppermissions a on a.apppermissionid=r.apppermissionid where a.apppermissionid="
                + colAppPermissionId + " and u.userid=" + colUserId;

            if (!String.IsNullOrEmpty(refId) && refId != "1")
            {
                sql = sql + " and r.refId=" + colRefId + ")";
                parameters.Add(new Parameter(colRefId, Convert.ToInt64(refId)));
            }
            else
            {
                sql += ")";
            }

            sql += " union (SELECT 1 as settingvalue)  order by settingvalue desc";

            parameters.Add(new Parameter(colAppPermissionId, _apppermissionid));
            parameters.Add(new Parameter(colUserId, request.Identity.UserId));


            ConnectionInfo connection = GetConnection(request);
            // The database call blocks the calling thread until the rows are read.
            List<Dictionary<string, int>> settingvalues = _dbContext.Get<List<Dictionary<string, int>>>(connection, sql, InstructionType.Sql, parameters);
            int permionvalue = 0;
            parameters.RemoveAt(parameters.FindIndex(p => p.ParameterName == colAppPermissionId));
            parameters.RemoveAt(parameters.FindIndex(p => p.ParameterName == colUserId));
            if (!String.IsNullOrEmpty(refId) && refId != "1")
            {
                parameters.RemoveAt(parameters.FindIndex(p => p.ParameterName == colRefId));
            }
            request.RoleSetting = "";
            if (settingvalues != null && settingvalues.Count > 0)
            {
                permionvalue = settingvalues[0]["settingvalue"];

            }
            if (permionvalue != 0)
            {
                return (PermissionLevel)permionvalue;
            }

            return PermissionLevel.None;
        }

        /// <summary>
        /// Blocking counterpart of GetAppPermissionAsync, with the same default-dialect rendering
        /// of SQL and parameters.
        /// </summary>
        private long GetAppPermission(SelectRequest request, string systemname)
        {

            Exp exp = Exp.Eq("systemname", systemname);
            Select select = new Select("ellanopermissions_apppermissions").Columns(new string[] { "apppermissionid" }).Where(exp);
            string sql = select.ToString();

            ConnectionInfo connection = GetConnection(request);
            long apppermissionid = _dbContext.ExecuteScalar<long>(connection, sql, InstructionType.Sql, select.GetParameters(SqlDialect.Default()));

            return apppermissionid;
        }

        /// <summary>
        /// Same SQL-or-document-store choice as GetListAsync, made by constructing a throwaway T.
        /// </summary>
        protected SelectResponse<List<T>> GetList<T>(SelectRequest request, string installedAppRefId)
        {
        
            object systemInfo = Activator.CreateInstance(typeof(T));
            var Baseinfo = systemInfo as BaseInfo;

            if (Baseinfo != null)
                return GetListFromSql<T>(request, installedAppRefId);
            else
                return GetListFromNoSql<T>(request);
        }
        protected SelectResponse<List<T>> GetList<T>(SelectRequest request, string installedAppRefId, SelectOptions options)
        {
            return null;
        }

        /// <summary>
        /// Blocking authorization step. It returns only the select; the merged parameter list
        /// reaches the caller through the ref parameter.
        /// </summary>
        private SelectResponse<Select> GetAuthorizedQuery(SelectRequest request, IDictionary<long, string> installedAppRefId, Select sqlQuery, ref List<Parameter> parameters, String primarykeycolumn)
        {
            Select _AuthorizedQuery = null;
            Exp filter = request.GetSettings().Filter;

            List<Parameter> qryparameters = new List<Parameter>();
            try
            {
                if (request.Identity.IsAdmin)
                    request.RoleSetting = "";
                if (!request.Identity.IsAdmin && request.Identity.TenantId != 0)
                {
                    //RoleSetting
                    if (!string.IsNullOrEmpty(request.RoleSetting) && request.AppPermissionId == 0)
                    {
                        request.AppPermissionId = GetAppPermission(request, request.RoleSetting);
                    }

                    if (request.AppPermissionId != 0 && installedAppRefId.Count == 0)
                    {
                        installedAppRefId.Add(1, request.AppPermissionId.ToString());
                    }


                    if (!installedAppRefId.ContainsKey(0) && installedAppRefId.Count > 0)
                    {

                        for (int i = 0; i < installedAppRefId.Count; i++)
                        {
                            Select Query = null;
                            var RoleSettings = installedAppRefId.ElementAt(i);

                            if (!string.IsNullOrEmpty(RoleSettings.Value))
                            {
                                request.AppPermissionId = Convert.ToInt64(RoleSettings.Value);
                                PermissionLevel level = CheckPermission(request, RoleSettings.Key.ToString(), ref parameters);
                                if (level == PermissionLevel.None)
                                    return new SelectResponse<Select>() { Code = "401", Status = ResponseStatus.Error, Message = "You do not have permission", Result = null };
                                // Only the last entry's query is kept. Every entry is still
                                // checked, and a None on any of them returns 401.
                                Query = GetAuthorization(request.Identity, level, sqlQuery, primarykeycolumn);
                            }
                            else
                            {
                                Query = sqlQuery;
                            }

                            _AuthorizedQuery = Query;
                        }
                    }
                    else
                    {
                        _AuthorizedQuery = sqlQuery;
                    }
                }
                else
                {
                    _AuthorizedQuery = sqlQuery;
                }
                //Filter
                if (filter != null)
                    _AuthorizedQuery.Where(_AuthorizedQuery.Where() & filter);
                qryparameters = _AuthorizedQuery.GetParameters(_dbContext.Dialect);

                if (parameters != null)
                {
                    // Reassigning the ref parameter hands the merged list back to the caller.
                    parameters = qryparameters.Concat(parameters).ToList();
                }
                return new SelectResponse<Select>() { Code = "200", Status = ResponseStatus.Success, Message = "Success", Result = _AuthorizedQuery }; ;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Blocking variant that gives each app its own authorization joins at its own level and
        /// combines the per-app selects with Union.
        /// </summary>
        private SelectResponse<Select> GetAuthorizedQuery_old(SelectRequest request, IDictionary<long, string> installedAppRefId, Select sqlQuery, ref List<Parameter> parameters, String primarykeycolumn)
        {
            Select _AuthorizedQuery = null;
            Exp filter = request.GetSettings().Filter;

            List<Parameter> qryparameters = new List<Parameter>();
            try
            {
                if (request.Identity.IsAdmin)
                    request.RoleSetting = "";
                if (!request.Identity.IsAdmin && request.Identity.TenantId != 0)
                {
                    //RoleSetting
                    if (!string.IsNullOrEmpty(request.RoleSetting) && request.AppPermissionId == 0)
                    {
                        request.AppPermissionId = GetAppPermission(request, request.RoleSetting);
                    }

                    if (request.AppPermissionId != 0 && installedAppRefId.Count == 0)
                    {
                        installedAppRefId.Add(1, request.AppPermissionId.ToString());
                    }


                    if (!installedAppRefId.ContainsKey(0) && installedAppRefId.Count > 0)
                    {

                        for (int i = 0; i < installedAppRefId.Count; i++)
                        {
                            Select Query = null;
                            var RoleSettings = installedAppRefId.ElementAt(i);

                            if (!string.IsNullOrEmpty(RoleSettings.Value))
                            {
                                request.AppPermissionId = Convert.ToInt64(RoleSettings.Value);
                                PermissionLevel level = CheckPermission(request, RoleSettings.Key.ToString(), ref parameters);
                                if (level == PermissionLevel.None)
                                    return new SelectResponse<Select>() { Code = "401", Status = ResponseStatus.Error, Message = "You do not have permission", Result = null };
                                Query = GetAuthorization(request.Identity, level, sqlQuery, primarykeycolumn);
                            }
                            else
                            {
                                Query = sqlQuery;
                            }

                            if (installedAppRefId.Count > 1)
                            {
                                if (_AuthorizedQuery == null)
                                {
                                    _AuthorizedQuery = Query;
                                }
                                else
                                {
                                    // Union is called on the first query, so later apps are
                                    // combined into it.
                                    _AuthorizedQuery.Union(new Select[] { Query });
                                }
                            }
                            else
                                _AuthorizedQuery = Query;
                        }
                    }
                    else
                    {
                        _AuthorizedQuery = sqlQuery;
                    }
                }
                else
                {
                    _AuthorizedQuery = sqlQuery;
                }
                //Filter
                if (filter != null)
                    _AuthorizedQuery.Where(_AuthorizedQuery.Where() & filter);
                qryparameters = _AuthorizedQuery.GetParameters(_dbContext.Dialect);

                if (parameters != null)
                {
                    parameters = qryparameters.Concat(parameters).ToList();
                }
                return new SelectResponse<Select>() { Code = "200", Status = ResponseStatus.Success, Message = "Success", Result = _AuthorizedQuery }; ;
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {

            }
        }
        /// <summary>
        /// Blocking counterpart of GetQueryAsync. When options.Parameters is set, it replaces the
        /// caller's list through ref.
        /// </summary>
        private SelectResponse<Select> GetQuery(SelectRequest request, IDictionary<long, string> installedAppRefId, SelectOptions options, ref List<Parameter> parameters)
        {
            if (request.Identity.IsAdmin)
                request.RoleSetting = "";

            if (options.Parameters != null)
            {
                parameters = options.Parameters;
            }
            Select sqlQuery;
            if (!string.IsNullOrEmpty(options.Query))
            {
                sqlQuery = new Select().FromQuery(options.Query).AllColumns();
            }
            else
            {
                Select select = new Select().From(options.__TableName).AllColumns();
                sqlQuery = new Select().FromQuery(select.ToString()).AllColumns();
            }

            SelectResponse<Select> response = GetAuthorizedQuery(request, installedAppRefId, sqlQuery, ref parameters, options.PrimaryKeyColumn);
            return new SelectResponse<Select>() { Result = response.Result, Message = response.Message, Status = response.Status };

        }


        protected SelectResponse<Json> GetJson(SelectRequest request, string installedAppRefId, SelectOptions options)
        {
            Dictionary<long, string> dict = new Dictionary<long, string> { { 0, installedAppRefId } };
            return GetJson(request, dict, options);
        }

        /// <summary>
        /// Same flow as GetJsonAsync, except the count and the page query run as blocking calls and
        /// the merged parameters come back through ref from GetQuery.
        /// </summary>
        protected SelectResponse<Json> GetJson(SelectRequest request, IDictionary<long, string> installedAppRefId, SelectOptions options)
        {

            Select _finalQuery = null;
            try
            {
                List<Parameter> parameters = new List<Parameter>();
                SelectResponse<Select> response = GetQuery(request, installedAppRefId, options, ref parameters);
                if (response.Status == ResponseStatus.Error)
                    return new SelectResponse<Json>() { Result = null, Message = response.Message, Status = response.Status };
                _finalQuery = response.Result;


                int totalRecords = 0;
                int startIndex = 0;
                int endIndex = 0;

                SelectSettings requestSettings = request.GetSettings();
                if (requestSettings.SortBy != null)
                    _finalQuery.OrderBy(requestSettings.SortBy);


                if (requestSettings.PageSize == 0)
                {
                    startIndex = (requestSettings.PageIndex > 0) ? requestSettings.PageIndex : 0; ;
                    endIndex = totalRecords;
                }
                else
                {
                    startIndex = requestSettings.PageIndex * requestSettings.PageSize;
                    endIndex = (requestSettings.PageSize > 1) ? startIndex + requestSettings.PageSize - 1 : requestSettings.PageSize;
                }



                IDbContext context = _dbContext;
                ConnectionInfo connection = GetConnection(request);
                string count = "0";
                string Joins = "";
                string RoleSettingExpStr = "";
                string ExpStr = "";
                bool _isRoleSettingEnabled = _finalQuery.ToString().Contains("{{rolesetting");
                bool _isWhere = _finalQuery.ToString().Contains("{{where}}");
                try
                {
                    //Remove Where and Rolesetting from Count Query
                    if (_isWhere)
                    {
                        ExpStr = _finalQuery.GetExpString();
                        _finalQuery.RemoveExp();
                    }

                    if (_isRoleSettingEnabled)
                    {
                        Joins = _finalQuery.GetJoinsString();
                        if (!String.IsNullOrEmpty(Joins))
                        {
                            _finalQuery.RemoveJoins();
                            if (options.RoleSettingExp != null)
                            {
                                RoleSettingExpStr = options.RoleSettingExp.ToString(_dbContext.Dialect);
                                // RoleSettingExp parameters are added at the end of the list, as
                                // on the async path.
                                parameters = parameters.Concat(options.RoleSettingExp.GetParameters(_dbContext.Dialect)).ToList();
                            }
                        }
                    }
                    //select count

                    string countquery = _finalQuery.ToString(context.Dialect);
                    if (_isRoleSettingEnabled || _isWhere)
                        countquery = GetFinalQuery(countquery, _isRoleSettingEnabled, Joins, RoleSettingExpStr, ExpStr, options.IsWhere);

                    if (!countquery.Contains("no_row_count") && request.IsEnableCount())
                    {
                        countquery = "select count(*) from (" + countquery + ") t";
                        // Placeholders are substituted before the count query is built, so the
                        // count runs on the final SQL.
                        count = context.ExecuteScalar<string>(connection, countquery, InstructionType.Sql, parameters);
                    }
                    else
                    {
                        // TryParse below overwrites this 1000 with 0, because count is still "0"
                        // on this path.
                        totalRecords = 1000;
                    }

                    int.TryParse(count, out totalRecords);
                }
                catch
                {
                    totalRecords = 100000;
                }

                //Apply paging
                bool isunlimited = request.IsUnLimited();
                if (!isunlimited)
                {
                    if (startIndex != 0 || endIndex != 0)
                    {
                        _finalQuery.SetFirstResult(startIndex);
                    }
                    if (endIndex != 0)
                    {
                        _finalQuery.SetMaxResults(requestSettings.PageSize);
                    }
                }

                string sqlquerystring = _finalQuery.ToString(_dbContext.Dialect);
                string sortquery = "";

                if (requestSettings.SortBy != null)
                {
                    sortquery = requestSettings.SortBy.ToString(_dbContext.Dialect);
                }

                string sql = _finalQuery.ToString(_dbContext.Dialect);

                if (_isRoleSettingEnabled || _isWhere)
                    sql = GetFinalQuery(sqlquerystring, _isRoleSettingEnabled, Joins, RoleSettingExpStr, ExpStr, options.IsWhere);

                request.Filter(null);
                request.SortBy(null);
                request.RoleSetting = "";

                request.SetPaging(0, 0);
                return new SelectResponse<Json>() { Code = "0", Status = ResponseStatus.Success, TotalRecords = totalRecords, Result = context.GetJson(connection, sql, InstructionType.Sql, parameters) };
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Variant with no placeholder handling: {{where}} and rolesetting text reach the database
        /// as written. It builds its own base select and calls GetAuthorizedQuery directly instead
        /// of going through GetQuery.
        /// </summary>
        protected SelectResponse<Json> GetJson_old(SelectRequest request, IDictionary<long, string> installedAppRefId, SelectOptions options)
        {

            Select _finalQuery = null;
            try
            {
                if (request.Identity.IsAdmin)
                    request.RoleSetting = "";
                List<Parameter> parameters = new List<Parameter>();
                if (options.Parameters != null)
                {
                    parameters = options.Parameters;
                }
                Select sqlQuery = null;
                if (!string.IsNullOrEmpty(options.Query))
                {
                    sqlQuery = new Select().FromQuery(options.Query).AllColumns();
                }
                else
                {
                    Select select = new Select().From(options.__TableName).AllColumns();
                    sqlQuery = new Select().FromQuery(select.ToString()).AllColumns();
                }

                SelectResponse<Select> response = GetAuthorizedQuery(request, installedAppRefId, sqlQuery, ref parameters, options.PrimaryKeyColumn);
                if (response.Status == ResponseStatus.Error)
                    return new SelectResponse<Json>() { Result = null, Message = response.Message, Status = response.Status };
                _finalQuery = response.Result;


                int totalRecords = 0;
                int startIndex = 0;
                int endIndex = 0;

                SelectSettings requestSettings = request.GetSettings();
                if (requestSettings.SortBy != null)
                    _finalQuery.OrderBy(requestSettings.SortBy);


                if (requestSettings.PageSize == 0)
                {
                    // PageSize 0 ignores PageIndex here, so the query always starts at row 0 with
                    // no limit.
                    startIndex = 0;
                    endIndex = totalRecords;
                }
                else
                {
                    startIndex = requestSettings.PageIndex * requestSettings.PageSize;
                    endIndex = startIndex + requestSettings.PageSize - 1;
                }



                IDbContext context = _dbContext;
                ConnectionInfo connection = GetConnection(request);
                string count = "0";
                try
                {
                    //select count

                    string countquery = _finalQuery.ToString(context.Dialect);

                    if (!countquery.Contains("no_row_count") && request.IsEnableCount())
                    {
                        countquery = "select count(*) from (" + countquery + ") t";
                        count = context.ExecuteScalar<string>(connection, countquery, InstructionType.Sql, parameters);
                    }
                    else
                    {
                        totalRecords = 1000;
                    }

                    int.TryParse(count, out totalRecords);
                }
                catch
                {
                    totalRecords = 100000;
                }

                //Apply paging
                bool isunlimited = request.IsUnLimited();
                if (!isunlimited)
                {
                    if (startIndex != 0 || endIndex != 0)
                    {
                        _finalQuery.SetFirstResult(startIndex);
                    }
                    if (endIndex != 0)
                    {
                        _finalQuery.SetMaxResults(requestSettings.PageSize);
                    }
                }

                string sqlquerystring = _finalQuery.ToString(_dbContext.Dialect);
                string sortquery = "";

                if (requestSettings.SortBy != null)
                {
                    sortquery = requestSettings.SortBy.ToString(_dbContext.Dialect);
                }

                string sql = _finalQuery.ToString(_dbContext.Dialect);

                request.Filter(null);
                request.SortBy(null);
                request.RoleSetting = "";

                request.SetPaging(0, 0);
                return new SelectResponse<Json>() { Code = "0", Status = ResponseStatus.Success, TotalRecords = totalRecords, Result = context.GetJson(connection, sql, InstructionType.Sql, parameters) };
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {

            }
        }


        /// <summary>
        /// Counts the authorized query with no placeholder substitution and no no_row_count or
        /// IsEnableCount check.
        /// </summary>
        protected SelectResponse<Json> GetCount(SelectRequest request, IDictionary<long, string> installedAppRefId, SelectOptions options)
        {

            Select _finalQuery = null;
            List<Parameter> parameters = new List<Parameter>();
            SelectResponse<Select> response = GetQuery(request, installedAppRefId, options, ref parameters);
            if (response.Status == ResponseStatus.Error)
                return new SelectResponse<Json>() { Result = null, Message = response.Message, Status = response.Status };
            _finalQuery = response.Result;


            //select count
            string countquery = _finalQuery.ToString(_dbContext.Dialect);
            ConnectionInfo connection = GetConnection(request);
            countquery = "select count(*) from (" + countquery + ") t";
            long _count = 0;
            string count = _dbContext.ExecuteScalar<string>(connection, countquery, InstructionType.Sql, parameters);
            long.TryParse(count, out _count);
            return new SelectResponse<Json>() { Result = null, TotalRecords = _count, Message = response.Message, Status = response.Status }; ;
        }

        protected SelectResponse<List<T>> GetList<T>(SelectRequest request)
        {
            // The empty id leads to the key-0 dictionary in GetJson, so no per-app permission
            // check runs.
            return GetList<T>(request, "");
        }

        /// <summary>
        /// Used by TenantManager only as sys tables are not installed by default.
        /// </summary>
        protected SelectResponse<T> GetSingle<T>(SelectRequest request)
        {
            // One-row paging; on the SQL path GetJson resets it afterwards.
            request.SetPaging(0, 1);
            var listReponse = GetList<T>(request, "");

            var response = new SelectResponse<T>()
            {
                Code = listReponse.Code,
                Errors = listReponse.Errors,
                Message = listReponse.Message,
                Status = listReponse.Status,
                TotalRecords = 1
            };

            if (listReponse.Result != null && listReponse.Result.Count > 0)
                response.Result = listReponse.Result[0];

            return response;
        }

        /// <summary>
        /// Restores the captured settings before each run, as the async version does, since each
        /// run clears them from the request.
        /// </summary>
        protected SelectResponse<List<T>> GetList<T>(SelectRequest request, List<string> installedPageRefIds)
        {
            List<T> list = new List<T>();

            var pageSize = request.GetSettings().PageSize;
            var pageIndex = request.GetSettings().PageIndex;
            var roleSetting = request.GetSettings().RoleSetting;
            var filter = request.GetSettings().Filter;
            var sort = request.GetSettings().SortBy;

            if (installedPageRefIds != null)
            {
                foreach (var installedPageRefId in installedPageRefIds)
                {
                    request.Filter(filter).SortBy(sort).SetPaging(pageIndex, pageSize).SetRoleSetting(roleSetting);
                    list.AddRange(GetList<T>(request, installedPageRefId).Result);
                }
            }
            else
            {
                list = GetList<T>(request).Result;
            }

            return new SelectResponse<List<T>>() { Code = "0", Status = ResponseStatus.Success, Result = list };
        }

        /// <summary>
        /// The supplied list is used as is; unlike GetDataTableAsync, there is no fallback to the
        /// select's own parameters.
        /// </summary>
        protected DataTable GetDataTable(SelectRequest request, Select select, List<Parameter> parameters)
        {
            return _dbContext.GetTable(GetConnection(request), select.ToString(_dbContext.Dialect), InstructionType.Sql, parameters);
        }

        protected DataTable GetDataTable(SelectRequest request, string sql, List<Parameter> parameters)
        {
            return _dbContext.GetTable(GetConnection(request), sql, InstructionType.Sql, parameters);
        }

        /// <summary>
        /// Sorts but applies no paging and no placeholder substitution before running the
        /// authorized query.
        /// </summary>
        protected DataTable GetAsDataTable(SelectRequest request, SelectOptions options, Dictionary<long, string> installedAppRefId, List<Parameter> parameters)
        {
            String dtsql = "";

            Select squery = new Select().FromQuery(options.Query).AllColumns();
            SelectResponse<Select> authorizedQuery = GetAuthorizedQuery(request, installedAppRefId, squery, ref parameters, options.PrimaryKeyColumn);
            if (authorizedQuery.Result != null)
            {
                //Apply sorting
                SelectSettings requestSettings = request.GetSettings();
                if (requestSettings.SortBy != null)
                    authorizedQuery.Result.OrderBy(requestSettings.SortBy);


                // With no result the original query runs unauthorized; that only happens when the
                // authorization call returned an error.
                dtsql = authorizedQuery.Result.ToString(_dbContext.Dialect);
            }
            else
                dtsql = options.Query;

            return _dbContext.GetTable(GetConnection(request), dtsql, InstructionType.Sql, parameters);
        }

        /// <summary>
        /// Same paging arithmetic as the async raw-query overload, but with no placeholder
        /// substitution.
        /// </summary>
        protected DataTable GetAsDataTable(SelectRequest request, string query, Dictionary<long, string> installedAppRefId, List<Parameter> parameters, String primaryKeyColumn)
        {
            String dtsql = "";
            Select squery = new Select().FromQuery(query).AllColumns();
            SelectResponse<Select> authorizedQuery = GetAuthorizedQuery(request, installedAppRefId, squery, ref parameters, primaryKeyColumn);
            if (authorizedQuery.Result != null)
            {
                //Apply sorting
                SelectSettings requestSettings = request.GetSettings();
                if (requestSettings.SortBy != null)
                    authorizedQuery.Result.OrderBy(requestSettings.SortBy);
                //Paging
                int totalRecords = 0;
                int startIndex = 0;
                int endIndex = 0;
                if (requestSettings.PageSize == 0)
                {
                    startIndex = (requestSettings.PageIndex > 0) ? requestSettings.PageIndex : 0; ;
                    endIndex = totalRecords;
                }
                else
                {
                    startIndex = requestSettings.PageIndex * requestSettings.PageSize;
                    endIndex = startIndex + requestSettings.PageSize - 1;
                }

                //Apply paging
                bool isunlimited = request.IsUnLimited();
                if (!isunlimited)
                {
                    if (startIndex != 0 || endIndex != 0)
                    {
                        authorizedQuery.Result.SetFirstResult(startIndex);
                    }
                    if (endIndex != 0)
                    {
                        authorizedQuery.Result.SetMaxResults(requestSettings.PageSize);
                    }
                }

                dtsql = authorizedQuery.Result.ToString(_dbContext.Dialect);
            }
            else
            {
                return null;
            }
            return _dbContext.GetTable(GetConnection(request), dtsql, InstructionType.Sql, parameters);


        }

        /// <summary>
        /// Adds row-level restrictions for the given level to select and returns it.
        /// primarykeycolumn names the column of the wrapped row that is compared with a follower's
        /// followid.
        /// </summary>
        protected Select GetAuthorization(AppIdentity Identity, PermissionLevel level, Select select, String primarykeycolumn)
        {

            // Rendering without a dialect is enough to search for the placeholder text.
            var sql = select.ToString();
            Boolean RSEnabled = false;
            if (sql.Contains("{{rolesetting"))
            {
                // The pattern captures the text inside each outermost brace pair, so a
                // "{{rolesetting,col}}" placeholder yields "{rolesetting,col}". The element after
                // the first comma, with "}" stripped, becomes the key column the permission joins
                // compare against.
                IEnumerable<String> list = Regex.Matches(sql, "{({*[^{}]*}*)}").Cast<Match>().Select(x => x.Groups[1].Value);

                String Rsmatch = list.ToList().Find(x => x.Contains("{rolesetting"));
                if (!String.IsNullOrEmpty(Rsmatch))
                {
                    // The placeholder must contain a comma. Without one, index 1 is out of range
                    // and IndexOutOfRangeException is thrown.
                    String _Rsmatch = Rsmatch.Split(",")[1];
                    primarykeycolumn = _Rsmatch.Replace("}", "");
                    RSEnabled = true;
                }
            }

            if (String.IsNullOrEmpty(primarykeycolumn))
            {
                // With no key column and no placeholder, the comparison column becomes q.pk_id.
                primarykeycolumn = "pk_id";
            }

            // A key column taken from a rolesetting placeholder is used as written. Otherwise it
            // is qualified with "q.", the alias this method expects the wrapped query to carry.
            if (!RSEnabled)
            {
                primarykeycolumn = "q." + primarykeycolumn;
            }

            var createdBy = Identity.UserId;
            // The level decides how rows are narrowed. Owner keeps rows that the user follows.
            // Manager keeps rows followed by any user whose followerparents entry names this user
            // as parent. Admin leaves the query unchanged. None adds a CreatedBy = "-2" condition
            // to the query.
            switch (level)
            {
                case PermissionLevel.None:
                    select.Where(Exp.Eq("CreatedBy", "-2"));
                    break;
                case PermissionLevel.Owner:
                    // The followers subquery exposes userid as f_userid, and the join keeps only
                    // rows whose key the current user follows.
                    select.InnerJoin(new Select("ellanocmn_followers").Columns(new string[] { "followid" }).Columns(new string[] { "userid as f_userid" }), "f", Exp.And(Exp.EqColumns("f.followid", primarykeycolumn), Exp.Eq("f.f_userid", createdBy)));
                    break;
                case PermissionLevel.Manager:
                    // Distinct stops a row followed by several subordinates from coming back once
                    // per follower after the join.
                    Select fquery = new Select("ellanocmn_followers f").Columns(new string[] { "f.followid" }).Distinct().InnerJoin("ellanocmn_followerparents fp", Exp.And(Exp.EqColumns("fp.userid", "f.userid"), Exp.Eq("fp.parentid", createdBy)));
                    // A row survives only when fq.followid equals its key, that is, when a
                    // subordinate of the current user follows it.
                    select = select.InnerJoin(fquery, "fq", Exp.EqColumns("fq.followid", primarykeycolumn));
                    break;
                case PermissionLevel.Admin:
                    break;
            }
            return select;
        }

        /// <summary>
        /// Same text as GetErrorCodeAsync; errorMessage is not used in the result.
        /// </summary>
        protected string GetErrorCode(string className, string methodName, string errorMessage)
        {
            return "Erro Code: 400 In " + className + " " + methodName;
        }

        /// <summary>
        /// Method to Return ConnectionInfo object
        /// </summary>
        protected ConnectionInfo GetConnection(Request request)
        {
            // Common requests use database id "0" instead of the tenant id, so they read shared
            // data.
            string _databaseId = request.Identity.TenantId.ToString();

            //If common request, set tenant id to 0
            if (request.IsCommonRequest)
                _databaseId = "0";


            // A new ConnectionInfo is built on every call, and it carries the request's
            // Transaction object.
            ConnectionInfo connection = new ConnectionInfo()
            {
                DatabaseId = _databaseId,
                Transaction = request.Transaction,
                CommandTimeOut = _commandTimeOut,
                IsSecDataEnabled = request.Identity.SecDataEnabled || request.IsSecDataEnabled
            };

            return connection;
        }

        /// <summary>
        /// Deserializes without NullAsDefaultConverter, so a JSON null for a non-nullable
        /// value-type property throws JsonException here, unlike on the async path.
        /// </summary>
        private SelectResponse<List<T>> GetListFromSql<T>(SelectRequest request, string installedAppRefId)
        {
            object obj = null;
            List<T> result = new List<T>();
            obj = Activator.CreateInstance(typeof(T));
            IInfo iinfo = (IInfo)obj;
            if (request.GetSettings().SortBy == null)
                request.SortBy(iinfo.GetDefaultSort());
            SelectOptions options = null;

            options = new SelectOptions() { __TableName = iinfo.__TableName };
            Select query = iinfo.GetQuery();
            if (query == null)
            {
                options = new SelectOptions() { __TableName = iinfo.__TableName };
            }
            else
            {
                options = new SelectOptions() { Query = query.ToString(), Parameters = query.GetParameters(SqlDialect.Default()) };
            }

            SelectResponse<Json> res = GetJson(request, "", options);
            if (res.Status == ResponseStatus.Success)
            {
                if (!String.IsNullOrEmpty(res.Result.Data))
                    result = JsonSerializer.Deserialize<List<T>>(res.Result.Data, (new JsonSerializerOptions { PropertyNameCaseInsensitive = true }));
            }



            return new SelectResponse<List<T>>() { Result = result, TotalRecords = res.TotalRecords }; ;

        }

        /// <summary>
        /// Runs sql through _dbContext.Execute on the request's connection and returns its int
        /// result; nothing JSON-specific happens.
        /// </summary>
        protected int ExecuteJson(SelectRequest request, string sql, List<Parameter> parameters)
        {
            return _dbContext.Execute(GetConnection(request), sql, InstructionType.Sql, parameters);
        }

        /// <summary>
        /// Splices moved joins and role-setting conditions into a query in place of its rolesetting
        /// placeholder. Callers pass their RoleSettingExpStr as ExpStr.
        /// </summary>
        public string GetRoleSetting(string Query, string Joins, string ExpStr)
        {
            string RoleSetting = "";
            if (!String.IsNullOrEmpty(Query))
            {
                // Only the first "{rolesetting" match is replaced. Any other placeholder of that
                // kind stays in the query.
                IEnumerable<String> list = Regex.Matches(Query, "{({*[^{}]*}*)}").Cast<Match>().Select(x => x.Groups[1].Value);
                RoleSetting = list.ToList().Find(x => x.Contains("{rolesetting"));
                if (!String.IsNullOrEmpty(RoleSetting))
                {
                    // The joins and user conditions replace the placeholder. "where 1=1" is used
                    // when there are none, so conditions appended later with "and" still parse.
                    string _userwhere = String.IsNullOrEmpty(ExpStr) ? "where 1=1" : " and " + ExpStr;
                    // Example: for "select * from t {{rolesetting,q.id}}" with Joins "inner join f
                    // on x" and an empty ExpStr, the capture is "{rolesetting,q.id}", and the
                    // placeholder becomes "inner join f on x where 1=1".
                    Query = Query.Replace("{" + RoleSetting + "}", Joins + " " + _userwhere);
                }
            }

            return Query;
        }

        /// <summary>
        /// Blocking counterpart of GetListFromNoSqlAsync, with the same null Result for types that
        /// are not NBaseInfo.
        /// </summary>
        private SelectResponse<List<T>> GetListFromNoSql<T>(SelectRequest request)
        {
            object obj = null;
            obj = Activator.CreateInstance(typeof(T));
            var Baseinfo = obj as NBaseInfo;
            List<T> result = null;
            if (Baseinfo != null)
            {
                ConnectionInfo connection = GetConnection(request);
                // Page index and size go straight to the store, the sort argument is null, and the
                // request's sort is then cleared.
                result = _nsdbContext.GetList<T>(connection, Baseinfo.__TableName, request.GetSettings().Filter, null, request.GetSettings().PageIndex, request.GetSettings().PageSize);
                request.Filter(null);
                request.SortBy(null);
            }
            return new SelectResponse<List<T>>() { Code = "0", Status = ResponseStatus.Success, Result = result };
        }

        #endregion
    }
}
