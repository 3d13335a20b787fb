/*
 * Builds the signed-in user's AppIdentity and manages roles, user-role links, per-app role
 * settings, internal roles and login records. Identity building resolves a user by EllanoId or
 * user id, checks the user's tenant link, fills the identity from the user row, the admin check,
 * the tenant record and the default partition, then returns it. Most queries AND one condition
 * onto the request's current filter and call the base GetSingleAsync or GetListAsync, so a request
 * passed through several calls carries every condition added along the way. Writes open a
 * RequestTransaction and commit only when that call opened it, so an outer caller's transaction
 * stays in charge.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Entities;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Tenants.Managers;
using Ellano.Security.Principal;
using Sql = Ellano.Data.Sql;
using DataTable = System.Data.DataTable;
using StatusCodes = Ellano.Platform.Data.RowStatus;

namespace Ellano.Platform.Membership.Managers
{
	/// <summary>
	/// Manager exposing identity, role and login operations, several of them registered as API
	/// endpoints through the SelectMethod and ActionMethod attributes; data access goes through the
	/// base class's _repository, _dbContext and list/single helpers.
	/// </summary>
	internal class IdentityManager : BaseManager, IIdentityManager, IManager
	{
        /// <summary>
        /// Tenant-link lookups (user tenant and default user tenant) used while resolving users and
        /// building identities.
        /// </summary>
        private readonly ICommonManager _commonManager = null;
        /// <summary>
        /// Used to find a user by EllanoId before enabling login, disabling login or copying
        /// default login contact values.
        /// </summary>
        private readonly IMembershipManager _membershipManager = null;

        /// <summary>
        /// Both collaborators are resolved from DependencyConfig once per instance, so they must be
        /// registered before this manager is created.
        /// </summary>
        public IdentityManager() {
            _commonManager = DependencyConfig.Resolve<ICommonManager>();
            _membershipManager = DependencyConfig.Resolve<IMembershipManager>();
        }

        public async Task<AppIdentity> GetIdentityAsync(SelectRequest request, string EllanoId) {
            // Tenant id 0 tells _getIdentityAsync to take the user's default tenant when the
            // request carries no tenant.
            return await _getIdentityAsync(request, EllanoId, 0);
        }

        public async Task<AppIdentity> GetIdentityAsync(SelectRequest request, string EllanoId, long tenantid) {
            return await _getIdentityAsync(request, EllanoId, tenantid);
        }

        /// <summary>
        /// Resolves the user by EllanoId, then rebuilds the identity through the user-id overload,
        /// which loads the user a second time by UserId.
        /// </summary>
        private async Task<AppIdentity> _getIdentityAsync(SelectRequest request, string EllanoId, long tenantid) {
            SelectResponse<User> userInfo;
            if (tenantid != 0)
            {// tenantid will be 0 for login - special case
                userInfo = await GetUserAsync(request, EllanoId, tenantid);
            } else
            {           
                 userInfo = await GetUserAsync(request, EllanoId);
            }
            // No matching user, including when no tenant link was found, yields null rather than
            // an error response.
            if (userInfo.Result == null) return null;
            return await GetIdentityAsync(request, userInfo.Result.UserId);
        }

        public async Task<AppIdentity> GetIdentityAsync(SelectRequest request, long UserIdOrContactId)
        {
            // The id is matched against the UserId column only.
            SelectResponse<User> userInfoResponse = await GetUserAsync(request, UserIdOrContactId);
            if (userInfoResponse.Result == null) return null;
            return await GetIdentityAsync(request, userInfoResponse.Result);
        }

        /// <summary>
        /// Identity fields come from the user row; IsAdmin, tenant settings, partition range and
        /// SecDataEnabled each need a further lookup, and a missing tenant link stops the build
        /// with null.
        /// </summary>
        public async Task<AppIdentity> GetIdentityAsync(SelectRequest request, User userInfo)
        {          
            // The user must be linked to their own TenantId under their EllanoId; without that
            // link no identity is produced.
            var userTenant = await _commonManager.GetUserTenantAsync(request, userInfo.TenantId, userInfo.EllanoId);
            
            if (userTenant.Result == null) {
                return null;
            }
            AppIdentity identity = new AppIdentity(userInfo.EllanoId,userInfo.UserId);
            identity.TenantId = userInfo.TenantId;
            identity.UserId = userInfo.UserId;
            identity.DateFormat = userInfo.DateFormatName;
            identity.Name = userInfo.UserName;
            // The identity is placed on the request before the admin check because IsAdminAsync
            // reads request.Identity.UserId; moving this assignment below that call would break
            // the check.
            request.Identity = identity;
            identity.PhotoUrl = userInfo.PhotoUrl;
            identity.IsRestrictedUser = userInfo.IsRestrictedUser;
            // IsAdminAsync ANDs its role conditions onto this request's filter, so the request
            // leaves this method with that narrowed filter.
            identity.IsAdmin = await IsAdminAsync(request);
            identity.FromDate = userInfo.FromDate;
            identity.ToDate = userInfo.ToDate;
            identity.GlobalDateRangeTypeId = userInfo.DefaultFilterColumn;

            // A fresh request on the same transaction, carrying only the new identity, so the
            // tenant lookup does not inherit the filter accumulated on the caller's request.
            SelectRequest srequest = new SelectRequest(request.Transaction) {Identity = identity };
            ITenancyManager _tenantmanager = DependencyConfig.Resolve<ITenancyManager>();
            SelectResponse<Ellano.Platform.Tenants.Infos.Tenant> tenantres = await _tenantmanager.GetTenantAsync(srequest, identity.TenantId);
            if (tenantres.Result != null) {
                var tenant = new Ellano.Security.Principal.Tenant();
                tenant.AssetUrl =  tenantres.Result.AssetUrl;
                tenant.AppUrl =  tenantres.Result.AppUrl;
                tenant.IsLoggedIn=tenantres.Result.IsLoggedIn;
                tenant.IsChatAppEnabled = tenantres.Result.IsChatAppEnabled;
                tenant.MaxSessionsPerUser= tenantres.Result.MaxSessionsPerUser;
                identity.Tenant = tenant;
                // A null or empty cluster code falls back to "#0000", so the identity's tenant
                // always has a non-empty cluster code when a tenant record was found.
                tenant.ClusterCode = string.IsNullOrEmpty(tenantres.Result.ClusterCode) ? "#0000" : tenantres.Result.ClusterCode;
            }

            IPartitionManager _partitionManager = DependencyConfig.Resolve<IPartitionManager>();
            // PartitionId is set on the identity even when the partition lookup finds nothing;
            // only the date range and name then stay unset.
            long PartitionId = userInfo.DefaultPartitionId;
            // This lookup uses the caller's request, with whatever filter the earlier calls left
            // on it.
            SelectResponse<Ellano.Platform.Apps.Infos.Partition> PartitionInfo  = await _partitionManager.GetPartitionAsync(request,PartitionId);
            identity.PartitionId = PartitionId;
            if (PartitionInfo.Result != null) {
                identity.PartitionFromDate =PartitionInfo.Result.FromDate;
                identity.PartitionToDate =PartitionInfo.Result.ToDate;
                identity.PartitionName = PartitionInfo.Result.PartitionName; 
            }
            // Secure-data mode comes from the user's tenant link, not from the user row.
            identity.SecDataEnabled = userTenant.Result.SecDataEnabled;
            // The redirect flag is only ever switched on here, never explicitly set to false.
            if (ConfigurationRegistry.IsRedirectToChat())
            {
                identity.IsRedirectToChat = true;
            }
            return identity;
        }



        #region Roles

        [SelectMethod(ApiName = "Get Role", AppName = "platform", Description = @"GetRole by Id ",
            UniqueName = "ellano_navigation_GetRole_id", MethodName = "getrole", ModuleName = "roles", PackageName = "ellano",
            ParamName1 = "roleid"
        )]
        public async Task<SelectResponse<Role>> GetRoleAsync(SelectRequest request, long RoleId) {
            // Adds a RoleId equality to any filter the request already carries, so a caller's
            // extra conditions can make this return null.
            Exp exp = request.Filter() & Exp.Eq(Role.Property.RoleId.ToString() , RoleId);
            request.Filter(exp);
            return await GetSingleAsync<Role>(request);

        }

        /// <summary>
        /// Resolves the internal role by its name and delegates to the id overload; missing input
        /// or an unknown internal role name returns a "500" error response instead of throwing.
        /// </summary>
        public async Task<ActionResponse<Role>> GetOrCreateRoleAsync(ActionRequest request, string rolename, string internalRoleName) {
            if (string.IsNullOrEmpty(rolename)) return ActionResponse<Role>.CreateErrorResponse("500", "Role Name can not be null");
            if (string.IsNullOrEmpty(internalRoleName)) return ActionResponse<Role>.CreateErrorResponse("500", "Internal Role Name can not be null");

            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<InternalRole> internalRoleInfoRes = await GetInternalRoleAsync(srequest, internalRoleName);
            InternalRole internalRoleInfo = internalRoleInfoRes.Result;
            if (internalRoleInfo == null) {
                return ActionResponse<Role>.CreateErrorResponse("500", "Internal Role Info not found");
            }
            return await GetOrCreateRoleAsync(request, rolename, internalRoleInfo.InternalRoleId);
        }

        /// <summary>
        /// A role with the given name, whatever its internal role, is reused and reactivated if
        /// needed; only when none exists is a new non-admin, non-public, normal-security role
        /// created.
        /// </summary>
        public async Task<ActionResponse<Role>> GetOrCreateRoleAsync(ActionRequest request, string rolename, long internalRoleId) {
            if (string.IsNullOrEmpty(rolename)) return ActionResponse<Role>.CreateErrorResponse("500", "Role Name can not be null");
            // Zero is rejected because it is the unset value for an internal role id.
            if(internalRoleId == 0) return ActionResponse<Role>.CreateErrorResponse("500", "Internal Role is Mondatory !");

            SelectRequest srequest = SelectRequest.FromRequest(request);           
            SelectResponse<Role> roleinfoRes = await GetRoleAsync(srequest,rolename);
            Role roleinfo = roleinfoRes.Result;
            if (roleinfo != null) {
                // An inactive role with this name is switched back to Active rather than creating
                // a second role with the same name.
                if (roleinfo.StatusId != (int)StatusCodes.Active) {
                    using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                    {
                        RoleEntity entity = await _repository.GetAsync<RoleEntity>(srequest, roleinfo.RoleId);
                        entity.statusid = (int)StatusCodes.Active;
                        ActionResponse<RoleEntity> response = await _repository.SaveAsync<RoleEntity>(request, entity);
                        // StartedLocal is true only when this call opened the transaction, so a
                        // caller's outer transaction is left for that caller to commit.
                        if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    }               
                }
                // The returned role was read before reactivation, so its StatusId still shows the
                // earlier status.
                return ActionResponse<Role>.CreateSuccessResponse("Role Exists !", roleinfo);
            }
            Ellano.Platform.Membership.Requests.Role rolerequest = new Ellano.Platform.Membership.Requests.Role() {
                RoleName = rolename,
                InternalRoleId = internalRoleId,
                Description = rolename,
                IsAdminRole = false,
                AutoAssignment = false,
                IsPublic =false,
                SecurityMode = (int)Enums.RoleSecurityMode.Normal
            };
            // RoleId is left at 0, which makes SaveRoleAsync insert a new row.
            return await SaveRoleAsync(request, rolerequest);
        }


        /// <summary>
        /// save role
        /// </summary>

        [ActionMethod(ApiName = "Save Role", AppName = "platform", Description = @"save Role data", UniqueName = "ellano_navigation_saverole_save",
            MethodName = "saverole", ModuleName = "roles", PackageName = "ellano"
        )]
        public async Task<ActionResponse<Role>> SaveRoleAsync(ActionRequest request, Ellano.Platform.Membership.Requests.Role obj) {
            // The tenant for the role is taken from the caller's identity, so a request without
            // one is refused before validation.
            if (request.Identity == null) return ActionResponse<Role>.CreateErrorResponse(Common.Resources.ErrorCodes.InvalidToken, "Invalid Token");
            ActionResponse validateResult = await obj.ValidateAsync(request);
            // Validation failures are returned with code "417" and the validator's message.
            if (validateResult.Status == ResponseStatus.Failure) return ActionResponse<Role>.CreateErrorResponse("417", validateResult.Message);
            SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
            RoleEntity entity = new RoleEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync()) {
                // RoleId 0 means insert; any other id loads the stored entity and every field
                // below overwrites it, so fields omitted from obj are written as their defaults.
                if (obj.RoleId == 0) {
                    entity.__IsNewEntity = true;
                }
                else {
                    entity = await _repository.GetAsync<RoleEntity>(srequest, obj.RoleId);
                }
                entity.RoleName = obj.RoleName;
                entity.Description = obj.Description;
                entity.AutoAssignment = obj.AutoAssignment;
                entity.IsPublic = obj.IsPublic;
                // Saving always stamps the caller's tenant, including on an update of an existing
                // role.
                entity.tenantid = request.Identity.TenantId;
                entity.IsAdminRole = obj.IsAdminRole;
                entity.InternalRoleId = obj.InternalRoleId;
                entity.SecurityMode = obj.SecurityMode ;
                ActionResponse<RoleEntity> response = await _repository.SaveAsync<RoleEntity>(request, entity);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                // Only the new or existing id is returned; the other role fields are not copied
                // into the response.
                Ellano.Platform.Membership.Infos.Role info = new Ellano.Platform.Membership.Infos.Role() {
                    RoleId = response.Result.__Id
                };
                return ActionResponse<Role>.CreateSuccessResponse("Roles Saved Successfully", info);
            }
        }

        [SelectMethod(UniqueName = "ellano_navigation_roles_get", ApiName = "get roles", AppName = "platform", Description = @"get the list of all Roles ",
            ModuleName = "roles", PackageName = "ellano", MethodName = "get", ParamName1 = "term")]
        public async Task<SelectResponse<List<Role>>> GetRolesAsync(SelectRequest request, string term) {
            Exp exp = request.Filter();
			// An empty term or the literal text "undefined" adds no name condition; any other term
			// is matched with Like.
			if (term != "" && term != "undefined") exp &= Exp.Like(Role.Property.RoleName.ToString() , term );
			// Only Active roles are listed.
			exp &= Exp.Eq(Role.Property.StatusId.ToString(), (int)StatusCodes.Active );
            request.Filter(exp);
            return await GetListAsync<Role>(request);

        }

        [SelectMethod(UniqueName = "ellano_navigation_roles_getrolesbyuserid", ApiName = "get Roles", AppName = "platform",
            Description = @"Get the list of all Roles ", ParamName1 = "UserId", ModuleName = "Roles", PackageName = "ellano", MethodName = "GetRoles" )]
        public async Task<SelectResponse<List<Role>>> GetRolesAsync(SelectRequest request, long UserId) {
            // Subquery selecting the RoleId of every user-role row for the user, so roles come
            // back once each even if linked more than once.
            Sql.Select sql = new Sql.Select("EllanoPermissions_UserRoles")
                             .Columns("RoleId").Where(Exp.Eq(UserRole.Property.UserId.ToString(), UserId ));
            Exp exp = request.Filter() & Exp.In(Role.Property.RoleId.ToString(), sql);
            request.Filter(exp);

            return await GetListAsync<Role>(request);

        }
        public async Task<SelectResponse<List<Role>>> GetRolesAsync(SelectRequest request) {
            // No condition is added; only the request's own filter and paging apply.
            return await GetListAsync<Role>(request);
        }
       
        [ActionMethod(UniqueName = "ellano_navigation_selectedroles", ApiName = "Selectedroles", AppName = "platform", Description = @"To Get Selectedroles",
            ModuleName = "roles", PackageName = "ellano", MethodName = "selectedroles"
        )]
        public async Task<ActionResponse<List<Option>>> Select2RolesAsync(ActionRequest request, Select2Property properties) {
            try {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                Exp exp = srequest.Filter();
                if (!string.IsNullOrEmpty(properties.term)) exp &= Exp.Like(Role.Property.RoleName.ToString(), properties.term);
                // Paging is fixed to the first page of 10 regardless of what the request asked
                // for.
                srequest.SetPaging(0, 10);
				exp &= Exp.Eq(Role.Property.StatusId.ToString() , (int)StatusCodes.Active );
                srequest.Filter(exp);

                // GetRolesByIDsAsync excludes, rather than selects, the comma-separated ids in
                // bindedData.
                SelectResponse<List<Role>> info = await GetRolesByIDsAsync(srequest, properties.bindedData);
                List<Option> options = new List<Option>();
                // An empty result yields one placeholder option with an empty value so the picker
                // still shows a row.
                if (info.Result.Count() > 0) options = info.Result.Select(obj => new Option(obj.RoleName, obj.RoleId.ToString())).ToList(); else options.Add(new Option("No Data found", ""));
                ActionResponse<List<Option>> responseResult = new ActionResponse<List<Option>> {
                    Result = options
                };
                return responseResult;
            }
            catch (Exception ex) {
                throw ex;
            }
        }


        [SelectMethod(UniqueName = "ellano_navigation_autocompleteroles", ApiName = "Get roles", AppName = "platform", Description = @"To Get Roles",
            ModuleName = "roles", PackageName = "ellano", MethodName = "getroles", ParamName1 = "term", ParamName2 = "authtoken"
        )]
        public async Task<SelectResponse<List<Option>>> RolesAsync(SelectRequest srequest, string term, string authtoken) {
            try {
                Exp exp = srequest.Filter();
				// GetRolesAsync adds the same Active condition again; repeating it narrows nothing
				// further.
				exp &= Exp.Eq(Role.Property.StatusId.ToString(), (int)StatusCodes.Active );
                srequest.Filter(exp);

                SelectResponse<List<Role>> info = await GetRolesAsync(srequest, term);
                List<Option> options = new List<Option>();

                if (info.Result.Count() > 0) {
                    options = info.Result.Select(obj => new Option(obj.RoleName, obj.RoleId.ToString())).ToList();
                    // Inserted only when roles were found, so the no-data case holds only the
                    // placeholder.
                    options.Insert(0, new Option("All", "0"));
                }
                else options.Add(new Option("No Data found", ""));
                SelectResponse<List<Option>> responseResult = new SelectResponse<List<Option>> {
                    Result = options,
                    TotalRecords = 10
                };
                return responseResult;
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Returns roles whose ids are not in the comma-separated list; for example "4,7" parses to
        /// 4 and 7 and keeps every role except those two, while an empty string adds no condition.
        /// </summary>
        public async Task<SelectResponse<List<Role>>> GetRolesByIDsAsync(SelectRequest request, string Ids) {

            if (Ids != "") {
                String[] iids = (Ids).Split(',');
                long[] roleids = new long[iids.Length];
                for (int i = 0; i < iids.Length; ++i) {
                    // Each piece must parse as a 64-bit integer; a non-numeric piece makes
                    // Convert.ToInt64 throw FormatException.
                    roleids[i] = Convert.ToInt64(iids[i]);
                }

                Exp exp = request.Filter();
                exp &= !Exp.In(Role.Property.RoleId.ToString(), roleids);
                request.Filter(exp);

            }
            return await GetListAsync<Role>(request);
        }

        /// <summary>
        /// Unlike the string overload, this one selects the roles whose ids are listed.
        /// </summary>
        public async Task<SelectResponse<List<Role>>> GetRolesAsync(SelectRequest request, string[] Ids) {
            if (Ids == null || Ids.Count() == 0)
            {
                // A null or empty array returns without querying, with Code "0", the message and a
                // null Result.
                return new SelectResponse<List<Role>>() { Code = "0", Message = "Ids property cannot be null or empty" };
            }
                Exp exp = request.Filter();
                // Each id is parsed with Convert.ToInt64, so a non-numeric entry throws before any
                // query runs.
                exp &= Exp.In(Role.Property.RoleId.ToString(), Ids.Select(id => Convert.ToInt64(id)).ToArray());
                request.Filter(exp);

            return await GetListAsync<Role>(request);
        }

        public async Task<SelectResponse<List<Role>>> GetRolesByInternalRoleAsync(SelectRequest request, long InternalRoleId) {
            // All roles mapped to the given internal role, with no status condition.
            Exp exp = request.Filter() & Exp.Eq(Role.Property.InternalRoleId.ToString(), InternalRoleId);
            request.Filter(exp);
            return await GetListAsync<Role>(request);
        }

        public async Task<SelectResponse<Role>> GetRoleAsync(SelectRequest request, string roleName) {
            // Exact name match; GetOrCreateRoleAsync relies on this to detect an existing role.
            Exp exp = request.Filter() & Exp.Eq(Role.Property.RoleName.ToString(), roleName);
            request.Filter(exp);
            return await GetSingleAsync<Role>(request);
        }

        /// <summary>
        /// Inserts a user-role row through generic entity options, expecting RoleName to name an
        /// existing role; it does not check whether the user already has that role.
        /// </summary>
        public async Task<ActionResponse> AssignRoleAsync(ActionRequest request, string RoleName, long UserId) {
            dynamic dataValues = new Dictionary<string, object>();
            // A new request carrying only the identity, so the role lookup uses neither the
            // caller's filter nor its transaction.
            SelectRequest srequest = new SelectRequest() { Identity = request.Identity };
            // Describes the target table for a raw insert: identity key userroleid, new row,
            // audited.
            EntityOptions options = new EntityOptions {     
                                    Id = 0,
                                    IsIdentity = true,
                                    IsNewEntity = true,
                                    TableName = "ellanopermissions_userroles",
                                    PkColumn = "userroleid",
                                    IsExcludeFromAudit = false
                                };
            var roleinfo = await GetRoleAsync(srequest, RoleName);
            dataValues.Add("roleid", roleinfo.Result.RoleId);
            dataValues.Add("userid", UserId);
            return await _repository.SaveAsync(request, options, dataValues);
        }

        /// <summary>
        /// Seeds one internal role per member of the InternalRole enum except None, then a matching
        /// visible role for each except GuestRole, and returns the result of the last role saved.
        /// </summary>
        public async Task<ActionResponse<Role>> SaveDefaultRolesAsync(ActionRequest request)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // Pairs each enum member's numeric value with its name; the value becomes the internal
            // role id.
            var result = Enum.GetValues(typeof(Ellano.Platform.Membership.Enums.InternalRole)).Cast<Ellano.Platform.Membership.Enums.InternalRole>().Select(e => new { Value = (int)e, Text = e.ToString() });
            ActionResponse<Role> roleresult = new ActionResponse<Role>();
            foreach (var role in result)
            {
                if (role.Text != Ellano.Platform.Membership.Enums.InternalRole.None.ToString())
                {
                    Ellano.Platform.Membership.Requests.InternalRole internalrolerequest = new Ellano.Platform.Membership.Requests.InternalRole()
                    {
                        InternalRoleId = role.Value,
                        InternalRoleName = role.Text,
                        Description = role.Text,
                    };
                    // Only Super_Administrators gets an internal role flagged as admin.
                    if (role.Text == Ellano.Platform.Membership.Enums.InternalRole.Super_Administrators.ToString())
                    {
                        internalrolerequest.IsAdminRole = true;
                    }
                    ActionResponse<InternalRole> internalroledata = await SaveInternalRoleAsync(request, internalrolerequest);

                    string rolename = role.Text;
                    if(!string.IsNullOrEmpty(role.Text))
                    {
                        // Underscores become spaces, so a member named Sales_Managers would give
                        // the role name "Sales Managers".
                        rolename = role.Text.Replace('_', ' ');
                    }

                    // GuestRole still gets its internal role but no visible role; a failed
                    // internal role save also skips the role.
                    if (internalroledata.Result != null && role.Text != Membership.Enums.InternalRole.GuestRole.ToString())
                    {
                        Ellano.Platform.Membership.Requests.Role rolerequest = new Ellano.Platform.Membership.Requests.Role()
                        {
                            RoleName = rolename,
                            InternalRoleId = internalroledata.Result.InternalRoleId,                           
                            Description = rolename,                            
                            IsAdminRole = false,
                            AutoAssignment = false,
                            IsPublic = false,
                            SecurityMode = (int)Enums.RoleSecurityMode.Normal
                        };
                        // The Super_Administrators internal role is paired with a visible role
                        // named "Administrators" that is flagged as admin.
                        if (role.Text == Ellano.Platform.Membership.Enums.InternalRole.Super_Administrators.ToString())
                        {
                            rolerequest.RoleName = "Administrators";
                            rolerequest.Description = "Administrators, Cannot be renamed or removed. System defined";
                            rolerequest.IsAdminRole = true;
                        }

                        Exp exp = srequest.Filter();
                        
                        // The filter is replaced, not ANDed, on each pass, so conditions from the
                        // previous enum member do not carry over; GetRoleAsync then adds the name.
                        srequest.Filter(Exp.Eq(Role.Property.InternalRoleId.ToString(), role.Value));
                        SelectResponse<Role> roleinfo = await GetRoleAsync(srequest, rolerequest.RoleName);
                        // Reusing the id of a role already seeded for this internal role turns a
                        // repeat run into an update instead of a duplicate insert.
                        rolerequest.RoleId = roleinfo.Result != null ? roleinfo.Result.RoleId : 0;
                        roleresult = await SaveRoleAsync(request, rolerequest);
                    }
                }
            }
            return roleresult;
        }
        #endregion Roles

        #region User
        public async Task<SelectResponse<User>> GetUserAsync(SelectRequest request, string EllanoId)
        {
            // Tenant id 0 means "use the request's tenant, or the user's default tenant when the
            // request has none".
            return await _getUserAsync(request, EllanoId, 0);
        }

        /// <summary>
        /// Sets the request's filter to the email condition alone, dropping any condition already
        /// on the request.
        /// </summary>
        public async Task<SelectResponse<User>> GetUserByEmailAsync(SelectRequest request, string Email)
        {
            Exp filter = Exp.Eq(User.Property.EmailAddress.ToString(), Email);

            request.Filter(filter);

            return await GetSingleAsync<User>(request);
        }

        private async Task<SelectResponse<User>> GetUserAsync(SelectRequest request, string EllanoId, long tenantid)
        {
            return await _getUserAsync(request, EllanoId, tenantid);
        }

        /// <summary>
        /// When the request has no tenant yet, the tenant is resolved from the user's tenant links
        /// and written into request.Identity, which therefore must exist even before login
        /// completes.
        /// </summary>
        private async Task<SelectResponse<User>> _getUserAsync(SelectRequest request, string EllanoId, long tenantid)
        {
            if (request.Identity == null || request.Identity.TenantId == 0)
            {// during login we don't have identy and tenantid - get the default tenant
                SelectResponse<Common.Infos.UserTenant> userTenant;
                // A non-zero tenant id selects that specific tenant link; zero falls back to the
                // user's default tenant.
                if (tenantid != 0) {
                    userTenant = await _commonManager.GetUserTenantAsync(request, tenantid, EllanoId);
                }
                else {
                    userTenant = await _commonManager.GetDefaultUserTenantAsync(request, EllanoId);
                }
                
                if (userTenant.Result == null) {
                    // No tenant link gives an error response with code "1" and a null Result,
                    // which _getIdentityAsync turns into a null identity.
                    return SelectResponse<User>.CreateErrorResponse("1", new string[] { "No Data" });
                }
                // This changes the caller's identity in place, so later calls with the same
                // request run under this tenant.
                request.Identity.TenantId = userTenant.Result.TenantId;
            }
            Exp exp = request.Filter() & Exp.Eq(User.Property.EllanoId.ToString(), EllanoId);
            request.Filter(exp);
            return await GetSingleAsync<User>(request);
        }

        [SelectMethod(UniqueName = "ellano_identity_getuserdatabyuserid", ApiName = "get userby userid", AppName = "platform",
            Description = @"Get users data ", ModuleName = "users", PackageName = "ellano",HasIdValue =true , MethodName = "getuserbyuserid"
        )]
        public async Task<SelectResponse<User>> GetUserAsync(SelectRequest request, long UserId) {
            // Matches on the UserId column; the identity code also passes contact ids here.
            Exp exp = request.Filter() & Exp.Eq(User.Property.UserId.ToString(), UserId);
			request.Filter(exp); 
            return await GetSingleAsync<User>(request);
        }

        public async Task<SelectResponse<List<User>>> GetUsersAsync(SelectRequest request)
        {
            return await GetListAsync<User>(request);
        }
		
        public async Task<SelectResponse<List<User>>> GetUsersAsync(SelectRequest request, List<long> Users) {
			// Replaces the request's filter with the id list instead of adding to it.
			Exp filter = Exp.In(User.Property.UserId.ToString(), Users);
            request.Filter(filter);
			return await GetListAsync<User>(request);
        }

        /// <summary>
        /// To Enable Login for User
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ellanoid"></param>
        /// <returns></returns>
        public async Task<ActionResponse> EnableLoginAsync(ActionRequest request, string ellanoid)
        {
            IUserManager usermanager = DependencyConfig.Resolve<IUserManager>();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                SelectResponse<User> users = await _membershipManager.GetUserByEllanoIdAsync(srequest, ellanoid);
                long id = users.Result.UserId;
                UserEntity entity = await _repository.GetAsync<UserEntity>(srequest, id);
                entity.LoginEnabled = true;
                ActionResponse<UserEntity> entity1 = await _repository.SaveAsync<UserEntity>(request, entity);
                // Commits only when this call opened the transaction.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Login Enable Success");
            }
        }

        /// <summary>
        /// Copies the contact's default phone and email ids into the default-login columns of the
        /// same contacts row, using the user's UserId as the contact id; this runs without its own
        /// transaction.
        /// </summary>
        public async Task<ActionResponse> SetDefaultLoginNumberAsync(ActionRequest request, string EllanoId) {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<User> users = await _membershipManager.GetUserByEllanoIdAsync(srequest, EllanoId );
            // Unquoted column and table names are used because this query is built as raw SQL
            // rather than through an entity type.
            Exp exp = Exp.Eq("contactid", users.Result.UserId);
            srequest.Filter(exp);
            Sql.Select select = new Sql.Select("galmeliocrm_contacts")
                              .Columns("defaultnumberid","defaultemailid")
                              .Where(exp);
            string query = select.ToString();
            DataTable data = await _dbContext.GetTableAsync(GetConnectionAsync(srequest), query, Ellano.Data.Enums.InstructionType.Text, select.GetParameters(Sql.SqlDialect.Default()));
            // Takes the first row of the result as a column-to-value dictionary, so the contact
            // row must exist.
            Dictionary<string, object> tabledata =  Ellano.Core.Helpers.JsonHelper.ToJson(data)[0];
            Sql.Update updatecontact = new Sql.Update("GalmelioCrm_Contacts")
                                 .Value("defaultloginphonenumber",tabledata["defaultnumberid"])
                                 .Value("defaultloginemail", tabledata["defaultemailid"])
                                 .Where(Exp.Eq("ContactId", users.Result.UserId));
      
             // Writes both columns in one update, copying nulls as well when the source columns
             // are empty.
             var result = await _repository.ExecuteAsync(request, updatecontact);

            return ActionResponse.CreateSuccessResponse("DefaultLoginNumber Assigned.");

           
        }


        #endregion User
        #region UserRole

        public async Task<SelectResponse<List<UserRole>>> GetUserRolesByUserIdAsync(SelectRequest request, long userId) {
            // Returns only the user's role links that are flagged as admin roles, not all of the
            // user's roles.
            Exp exp = request.Filter() & Exp.Eq(UserRole.Property.UserId.ToString(), userId) & Exp.Eq(UserRole.Property.IsAdminRole.ToString(), true);
            request.Filter(exp);
            return await GetListAsync<UserRole>(request);
        }

        public async Task<SelectResponse<List<UserRole>>> GetUserRolesAsync(SelectRequest request)
        {
            // No condition is added; only the request's own filter and paging apply.
            return await GetListAsync<UserRole>(request);
        }

        public async Task<SelectResponse<UserRole>> GetUserRoleAsync(SelectRequest request, long UserRoleId) {
            // Adds an equality on the link row's own id.
            Exp exp = request.Filter() & Exp.Eq(UserRole.Property.UserRoleId.ToString(), UserRoleId);
            request.Filter(exp);
            return await GetSingleAsync<UserRole>(request);
        }

        public async Task<SelectResponse<UserRole>> GetUserRoleAsync(SelectRequest request, long RoleId, long UserId)
        {
            // Finds the link between one user and one role; AddRoleToUserAsync and
            // RemoveRoleFromUserAsync use it to check for an existing row.
            Exp exp = request.Filter() & Exp.Eq(UserRole.Property.UserId.ToString(), UserId) & Exp.Eq(UserRole.Property.RoleId.ToString(), RoleId); 
            request.Filter(exp);
            return await GetSingleAsync<UserRole>(request);
        }

        [SelectMethod(UniqueName = "ellano_navigation_UserRoles_get", ApiName="get UserRoles", AppName = "platform", Description= @"Get the list of all UserRoles ",
            ModuleName = "roles", PackageName = "ellano", MethodName = "getuserroles", 
            HasIdValue = true)]
        public async Task<SelectResponse<List<UserRole>>> GetUserRolesAsync(SelectRequest request, long UserId)
        {
            // All role links for the user, admin or not.
            Exp exp = request.Filter() & Exp.Eq(UserRole.Property.UserId.ToString(), UserId);
            request.Filter(exp);
            return await GetListAsync<UserRole>(request);

        }
        public async Task<SelectResponse<List<UserRole>>> GetUserRolesByRoleIdAsync(SelectRequest request, long RoleId) {
			// All users linked to the role.
			Exp exp = request.Filter() & Exp.Eq(UserRole.Property.RoleId.ToString(), RoleId);
            request.Filter(exp);
            return await GetListAsync<UserRole>(request);
        }
        /// <summary>
        /// Adds the link only if the user does not already have the role, so repeated calls leave a
        /// single row; the response carries no role data in either case.
        /// </summary>
        public async Task<ActionResponse<UserRole>> AddRoleToUserAsync(ActionRequest request, Membership.Requests.UserRole obj) {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                SelectResponse<UserRole> userRoleInfo = await GetUserRoleAsync(selectRequest, obj.RoleId, obj.UserId);
                UserRoleEntity entity = new UserRoleEntity();
                if (userRoleInfo.Result == null)
                {
                    entity.UserId = obj.UserId;
                    entity.RoleId = obj.RoleId;
                    entity.IsSysGenerated = obj.IsSysGenerated;
                    await _repository.SaveAsync<UserRoleEntity>(request, entity);
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse<UserRole>.CreateSuccessResponse("Role Saved Successfully", null);
            }
        }

        /// <summary>
        /// Deletes the link when present and reports success either way, so removing a role the
        /// user lacks is not an error.
        /// </summary>
        public async Task<ActionResponse> RemoveRoleFromUserAsync(ActionRequest request, Membership.Requests.UserRole obj) {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<UserRole> userRole = await GetUserRoleAsync(srequest, obj.RoleId, obj.UserId);
            if (userRole.Result != null)
            {
                await _repository.DeleteAsync<UserRoleEntity>(request, userRole.Result.UserRoleId);
            }
            return ActionResponse.CreateSuccessResponse("Deleted");
        }
        /// <summary>
        /// True when the current identity's user has at least one role link flagged as admin;
        /// request.Identity must already be set, and the request's filter is narrowed as a side
        /// effect.
        /// </summary>
        public async Task<bool> IsAdminAsync(SelectRequest request) {
            Exp exp = request.Filter() & Exp.Eq(UserRole.Property.UserId.ToString(), request.Identity.UserId) & Exp.Eq(UserRole.Property.IsAdminRole.ToString(), true);
            request.Filter(exp);
            SelectResponse<UserRole> infoResponse = await GetSingleAsync< UserRole>(request);
            if (infoResponse.Result == null) return false;
            return true;
        }
        #endregion UserRole

        #region AppRoleSetting

        public async Task<SelectResponse<List<AppRoleSetting>>> GetAppRoleSettingsAsync(SelectRequest request) {
            return await GetListAsync<AppRoleSetting>(request);
        }
        /// <summary>
        /// Despite the parameter name, this filters on the SettingName column.
        /// </summary>
        public async Task<SelectResponse<List<AppRoleSetting>>> GetAppRoleSettingsAsync(SelectRequest request, string systemname) {
            Exp exp = request.Filter() & Exp.Eq(AppRoleSetting.Property.SettingName.ToString() , systemname );
            request.Filter(exp);
            return await GetListAsync<AppRoleSetting>(request);
        }

        /// <summary>
        /// A setting is keyed by role and setting name, optionally narrowed by stage and version
        /// guid; a null StageId or empty RefGuid leaves that column unconstrained, so the first
        /// matching row of any stage or guid is returned.
        /// </summary>
        public async Task<SelectResponse<AppRoleSetting>> GetAppRoleSettingAsync(SelectRequest request, long RoleId, string RefGuid, string SettingName, long? StageId) {
			Exp exp = request.Filter() & Exp.Eq(AppRoleSetting.Property.RoleId.ToString() , RoleId ) & Exp.Eq(AppRoleSetting.Property.SettingName.ToString() , SettingName );
            if (StageId.HasValue) exp &= Exp.Eq(AppRoleSetting.Property.Stage_Id.ToString() , StageId.Value );
			if (!string.IsNullOrEmpty(RefGuid)) exp &= Exp.Eq(AppRoleSetting.Property.RefGuid.ToString() , RefGuid );
			request.Filter(exp);
			return await GetSingleAsync<AppRoleSetting>(request);
        }

        /// <summary>
        /// Upserts a role setting: finds one with the same key, inserts when none exists, then
        /// overwrites the value fields and reads the saved row back.
        /// </summary>
        public async Task<ActionResponse<AppRoleSetting>> SaveAppRoleSettingAsync(ActionRequest request, Membership.Requests.AppRoleSetting obj)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            SelectResponse<AppRoleSetting> result = new SelectResponse<AppRoleSetting>();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                AppRoleSettingEntity entity = new AppRoleSettingEntity();
                SelectResponse<AppRoleSetting> roleSetting = await GetAppRoleSettingAsync(sRequest, obj.RoleId, obj.RefGuid, obj.SettingName, obj.StageId);
                if (roleSetting.Result == null)
                {
                    entity.RoleId = obj.RoleId;
                    entity.SettingName = obj.SettingName;
                    // RoleId and SettingName are set only for a new row; an existing row keeps its
                    // key columns.
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<AppRoleSettingEntity>(sRequest, roleSetting.Result.AppRoleSettingId);
                }
                entity.RefId = obj.RefId;
                entity.SettingValue = obj.SettingValue;
                entity.StageId = obj.StageId;
                entity.AppPermissionId = obj.AppPermissionId;
                entity.RefGuid = obj.RefGuid;
                // RemoteId is written only when supplied, so an update without it keeps the stored
                // value.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                {
                    entity.remoteid = obj.RemoteId;
                }
                ActionResponse<AppRoleSettingEntity> response = await _repository.SaveAsync<AppRoleSettingEntity>(request, entity);
                // The read-back ANDs the new id onto the filter left by the lookup above; the
                // saved row meets those conditions too, since its fields were just set from obj.
                result = await GetAppRoleSettingAsync(sRequest, response.Result.__Id);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }
            return ActionResponse<AppRoleSetting>.CreateSuccessResponse("Role Setting Changed Successfully", result.Result);
        }

        public async Task<SelectResponse<AppRoleSetting>> GetAppRoleSettingAsync(SelectRequest request, long AppRoleSettingId) {
			Exp exp = request.Filter() & Exp.Eq(AppRoleSetting.Property.AppRoleSettingId.ToString() , AppRoleSettingId );
			request.Filter(exp);
			return await GetSingleAsync<AppRoleSetting>(request);
        }

        [ActionMethod(UniqueName = "ellano_saveapprolesetting", ApiName = "Save RoleSetting", AppName = "platform",
            Description = @"save RoleSettings", ModuleName = "roles", PackageName = "ellano", MethodName = "saverolesetting", 
                    EnableLog =true)]
        public async Task<ActionResponse<AppRoleSetting>> SaveRoleSettingAsync(ActionRequest request, Apps.Requests.AppPermission obj)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            ActionResponse<AppRoleSetting> result;
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // Puts the lookup on the transaction just begun so it reads within the same unit
                // of work as the save.
                sRequest.Transaction = request.Transaction;
                IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
                SelectResponse<Apps.Infos.InstalledApp> installedAppInfo = await appManager.GetInstalledAppAsync(sRequest,obj.InstalledAppId);
                if (installedAppInfo.Result == null) {
                    // Rolls back only a transaction this call opened; an outer transaction is left
                    // for its owner.
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<AppRoleSetting>.CreateErrorResponse("1", "Invalid App selected");
                }
                SelectRequest srequest = SelectRequest.FromRequest(request);

                Membership.Requests.AppRoleSetting settingRequest = new Membership.Requests.AppRoleSetting()
                {
                    RefId = installedAppInfo.Result.InstalledAppId,
                    RefGuid = installedAppInfo.Result.VersionGuid,
                    RoleId = obj.RoleId,
                    SettingName = obj.SettingName,
                    SettingValue = Convert.ToInt32(obj.SettingValue),
                    StageId = obj.StageId,
                    AppPermissionId = obj.AppPermissionId
                };

                // SaveAppRoleSettingAsync manages its own transaction scope; the commit below
                // still happens only when this method opened the transaction.
                result = await SaveAppRoleSettingAsync(request, settingRequest);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }
            return result;


        }

        public async Task<SelectResponse<List<AppRoleSetting>>> GetAppRoleSettingsByAppIdAsync(SelectRequest request, long InstalledAppId) {
            Exp exp = request.Filter();
			// An app's settings are found through RefId, which SaveRoleSettingAsync fills with the
			// installed app id.
			exp &= Exp.Eq(AppRoleSetting.Property.RefId.ToString() , InstalledAppId );
			request.Filter(exp);
			return await GetListAsync<AppRoleSetting>(request);
        }

        public async Task<SelectResponse<InternalRole>> GetInternalRoleAsync(SelectRequest request, string RoleName) {
            // Exact name match, used to turn an internal role name into its id.
            Exp exp = request.Filter() & Exp.Eq(InternalRole.Property.InternalRoleName.ToString(), RoleName);
            request.Filter(exp);
            return await GetSingleAsync<InternalRole>(request);
        }

        /// <summary>
        /// Always inserts, using the caller-supplied id as the key, so InternalRoleId must be set
        /// and must not already exist.
        /// </summary>
        public async Task<ActionResponse<InternalRole>> SaveInternalRoleAsync(ActionRequest request, Membership.Requests.InternalRole obj) {
            if (request.Identity == null) return ActionResponse<InternalRole>.CreateErrorResponse(Common.Resources.ErrorCodes.InvalidToken, "Invalid Token");
            ActionResponse validateResult =  obj.Validate(request);
            // Validation here runs synchronously; a failure returns "417" with the validator's
            // message.
            if (validateResult.Status == Data.ResponseStatus.Failure) return ActionResponse<InternalRole>.CreateErrorResponse("417", validateResult.Message);
            InternalRoleEntity entity = new InternalRoleEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                entity.__Id = obj.InternalRoleId;
                entity.InternalRoleName = obj.InternalRoleName;
                entity.Description = obj.Description;
                entity.IsAdminRole = obj.IsAdminRole;
                entity.__IsNewEntity = true;
                ActionResponse<InternalRoleEntity> response = await _repository.SaveAsync<InternalRoleEntity>(request, entity);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                // Only the id is returned; the other internal role fields are not copied into the
                // response.
                Ellano.Platform.Membership.Infos.InternalRole info = new Ellano.Platform.Membership.Infos.InternalRole() {
                    InternalRoleId = response.Result.__Id
                };
                return ActionResponse<InternalRole>.CreateSuccessResponse("Internal Role Saved Successfully", info);
            }
        }

        #endregion AppRoleSetting
        #region Change Default Phonenumber and Emailaddress For login
        /// <summary>
        /// Points the contact's default-login phone and email at the contact's existing number and
        /// email rows that match the given values; a value that matches no row leaves that column
        /// unchanged.
        /// </summary>
        public async Task<ActionResponse> ChangeDefaultLoginEmailAndPhoneAsync(ActionRequest request, long ContactId, string EmailAddress, string Phonenumber)
        {
            if (ContactId == 0)
            {
                // A zero contact id is refused with "401" before any transaction begins.
                return ActionResponse.CreateErrorResponse("401", "ContactId cannot be zero");
            }
            
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {


                SelectRequest srequest = SelectRequest.FromRequest(request);
                // Resolves its own IDbContext for the two scalar lookups below.
                IDbContext _dbContext = DependencyConfig.Resolve<IDbContext>();
                Exp exp = Exp.Eq("contactid", ContactId);
                exp &= Exp.Eq("emailaddress", EmailAddress);
                srequest.Filter(exp);

                Sql.Select select = new Sql.Select("galmeliocrm_contactemails")
                                 .Columns("contactemailid")
                                 .Where(exp);
                string query = select.ToString();
                var contactEmailIdRes = await _dbContext.ExecuteScalarAsync<object>(GetConnection(srequest), query, Ellano.Data.Enums.InstructionType.Text, select.GetParameters(Sql.SqlDialect.Default()));
                // ExecuteScalar returns null when no row matches, mapped to 0; the unboxing cast
                // requires the id to come back as a 64-bit integer, otherwise it throws
                // InvalidCastException.
                long contactEmailId = contactEmailIdRes == null ? 0 : (long)contactEmailIdRes;

                // Clears the email conditions so the phone lookup uses only its own filter.
                srequest.Filter(null);
                 exp = Exp.Eq("contactid", ContactId);
                 exp &= Exp.Eq("phonenumber", Phonenumber);
                srequest.Filter(exp);

                  select = new Sql.Select("galmeliocrm_contactnumbers")
                             .Columns("contactnumberid")
                             .Where(exp);
                  query = select.ToString();
                 var contactNumberIdRes = await _dbContext.ExecuteScalarAsync<object>(GetConnectionAsync(srequest), query, Ellano.Data.Enums.InstructionType.Text, select.GetParameters(Sql.SqlDialect.Default()));
                 long contactNumberId = contactNumberIdRes == null ? 0 : (long)contactNumberIdRes;
                // Each update runs only when its lookup found a row, so either change can succeed
                // alone within the one transaction.
                if (contactNumberId != 0)
                {
                    Sql.Update phoneUpdate = new Sql.Update("GalmelioCrm_Contacts")
                                         .Value("DefaultLoginPhoneNumber", contactNumberId)
                                         .Where(Exp.Eq("ContactId", ContactId));
                     await _repository.ExecuteAsync(request, phoneUpdate);
                }
                if (contactEmailId != 0)
                {
                    Sql.Update emailUpdate = new Sql.Update("GalmelioCrm_Contacts")
                                            .Value("DefaultLoginEmail", contactEmailId)
                                            .Where(Exp.Eq("ContactId", ContactId));
                    var result = await _repository.ExecuteAsync(request, emailUpdate);

                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Login Phone and Login Email Changed Successfully");
            }
        }
        #endregion

        #region User Login
        /// <summary>
        /// Records a login row with the current UTC time for the contact, requiring an identity on
        /// the request.
        /// </summary>
        public async Task<ActionResponse> SaveUserLoginDetailsAsync(ActionRequest request, long ContactId)
        {
            if (request.Identity == null)
            {
                return ActionResponse.CreateErrorResponse(Common.Resources.ErrorCodes.InvalidToken, "Invalid Token");
            }
            // Secure-data mode is switched off for this insert and restored afterwards, so the
            // caller's identity ends with its original setting when the save succeeds.
            bool secData = request.Identity.SecDataEnabled;
            request.Identity.SecDataEnabled = false;

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                UserLoginEntity entity = new UserLoginEntity()
                {
                    LoginDate = DateTime.UtcNow,
                    ContactId = ContactId
                };
                ActionResponse<UserLoginEntity> result = await _repository.SaveAsync<UserLoginEntity>(request, entity);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }
            request.Identity.SecDataEnabled = secData;
            return ActionResponse.CreateSuccessResponse("Confirmed successfully");
        }

        /// <summary>
        /// Returns the contact's login rows as column-to-value dictionaries, sorted by
        /// lastupdateddate ascending, with the total count taken from the paged query.
        /// </summary>
        public async Task<SelectResponse<List<Dictionary<string, object>>>> UserLoginsAsync(SelectRequest request, long ContactId)
        {
            Exp exp = Exp.Eq("contactid", ContactId);
            // When the request has no filter the contact condition stands alone, so a null filter
            // is never combined.
            exp = (request.Filter() == null) ? exp : request.Filter() & exp;
            request.Filter(exp);
      
            // Raw select with every column; the contact condition is also kept on the request
            // filter.
            Sql.Select select = new Sql.Select().AllColumns().From("ellano_userlogins").Where(exp);
            SelectOptions options = new SelectOptions { DefaultSort = "contactid", 
                Parameters = null, 
                Query = select.ToString(), 
                __TableName = "" 
            };
            Ellano.Data.Sorting.SortList sortList = new Ellano.Data.Sorting.SortList();
            sortList.Add(new Ellano.Data.Sorting.Sort("lastupdateddate", Ellano.Data.Enums.SortOrder.Ascending));
            request.SortBy(sortList);
            var result = await GetJsonAsync(request, "", options);

            List<Dictionary<string, object>> tabledata = new List<Dictionary<string, object>>();
            // Empty JSON data yields an empty list instead of a deserialization attempt.
            if (!string.IsNullOrEmpty(result.Result.Data)) tabledata = JsonHelper.DeserializeJson<List<Dictionary<string, object>>>(result.Result.Data);
                SelectResponse<List<Dictionary<string, object>>> info = new SelectResponse<List<Dictionary<string, object>>>
                {
                    Result = tabledata,
                    TotalRecords = result.TotalRecords
                };
                return info;
            
        }
        #endregion User Login

        #region Disabling Login
        /// <summary>
        /// Mirrors EnableLoginAsync, setting LoginEnabled to false; the user must exist for the
        /// given EllanoId.
        /// </summary>
        public async Task<ActionResponse> DisableLoginAsync(ActionRequest request, string ellanoid)
        {
            IUserManager usermanager = DependencyConfig.Resolve<IUserManager>();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                SelectResponse<User> users = await _membershipManager.GetUserByEllanoIdAsync(srequest, ellanoid);
                long id = users.Result.UserId;
                UserEntity entity = await _repository.GetAsync<UserEntity>(srequest, id);
                entity.LoginEnabled = false;
                ActionResponse<UserEntity> entity1 = await _repository.SaveAsync<UserEntity>(request, entity);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Login Disabled Successfully.");
            }
        }
        #endregion Disabling Login

        #region Internal Role
        [SelectMethod(UniqueName = "ellano_navigation_InternalRoles_get", ApiName = "get InternalRoles", AppName = "platform", Description = @"Get the list of all InternalRoles ",
            ModuleName = "roles", PackageName = "ellano", MethodName = "getinternalrolesautocomplete"
        )]
        public SelectResponse<List<Option>> GetInternalRolesAutoCompleteAsync(SelectRequest request)
        {
            var result = Enum.GetValues(typeof(Ellano.Platform.Membership.Enums.InternalRole)).Cast<Ellano.Platform.Membership.Enums.InternalRole>().Select(e => new { Value = (int)e, Text = e.ToString() });
            List<Option> options = new List<Option>();
            if (result.Count() > 0)
            {
                options = result.Select(obj => new Option(obj.Value.ToString() + " (" + obj.Value.ToString() + ")", obj.Text, obj.Value.ToString())).ToList(); 
            }
            else
                options.Add(new Option("No item found", "","0"));


            SelectResponse<List<Option>> responseResult = new SelectResponse<List<Option>>
            {
                Result = options
            };
            return responseResult;
        }
        #endregion Internal Role
    }
}
