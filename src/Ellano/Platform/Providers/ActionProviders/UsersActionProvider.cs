/*
 * Finishes setting up a user after a form save: it reads the user id, email and phone from named
 * parameter sets, stamps the user row with a fresh id and fixed values, then links the user to
 * roles taken from a designation. The role ids form a pipe-separated list, found either by
 * designation name or by designation id, and each missing user-role row is saved in its own
 * transaction. Lastly the user is registered with the membership manager when a user id was given.
 * The second ExecuteAsync only unpacks a FormActionProviderObject into the first, and success
 * returns the mapped object with the default primary key value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Dynamic;
using System.ComponentModel;

using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Dependency;

using Ellano.Platform.Common;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Membership.Requests;
using Ellano.Platform.Membership.Entities;
using Resources = Ellano.Platform.Common.Resources;

namespace Ellano.Platform.Providers.ActionProviders
{
    /// <summary>
    /// Form action provider registered under the Users action key; it works through its base
    /// class's repository and connection helpers plus resolved services.
    /// </summary>
    public class UsersActionProvider : BaseManager, IFormActionProvider
    {
        public string ControllerClass { get { return GetType().AssemblyQualifiedName; } }
        public string FormActionName { get { return "Users"; } }
        public string Description { get { return "Users ActionProvider"; } }
        public UniqueKey UniqueId { get { return Resources.Actions.Users; } }
        public int ActionType { get { return 2; } }

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, object IdValue, ExpandoObject obj, List<DocParameter> docParametersList, long defaultPKValue)
        {
            SelectRequest reqst = SelectRequest.FromRequest(request);

            dynamic MapObject = obj;
            // Parameter sets come from the mapped object's DocParameters member, and each one used
            // below is picked by its DocType.
            List<DocParameter> DocParametersList = MapObject.DocParameters;

            //DocParameters
            long userid = 0;

            // RequestObj must be a string-keyed dictionary, since ContainsKey is called on it
            // directly below.
            IDictionary<string, object> requestObj = MapObject.RequestObj as IDictionary<string, object>;

            string phonenumber = "";
            string emailaddress = "";

            long desigId = 0;
            // desigId stays 0 when designationid is absent, which later skips the lookup of roles
            // by designation id.
            if (requestObj.ContainsKey("designationid"))
                desigId = Convert.ToInt64(requestObj["designationid"].ToString());

            // Find returns the first set with that DocType, or null when none matches.
            var entity = DocParametersList.Find(x => x.DocType == "ellanocmn_users");
            var emails = DocParametersList.Find(x => x.DocType == "galmeliocrm_contactemails");
            var phones = DocParametersList.Find(x => x.DocType == "galmeliocrm_contactnumbers");

            // userid stays 0 when no ellanocmn_users parameter set is sent; then no membership
            // record is saved.
            if (entity != null)
                userid = Convert.ToInt64(((IDictionary<string, object>)entity.Parameters)["userid"].ToString());

            // When the set is present its Parameters must hold the key, or the indexer throws;
            // when it is absent the address stays empty.
            if (emails != null)
                emailaddress = ((IDictionary<string, object>)emails.Parameters)["emailaddress"].ToString();

            if (phones != null)
                phonenumber = ((IDictionary<string, object>)phones.Parameters)["phonenumber"].ToString();


            var joinDate = "1901-01-01";

            // Converting to a DateTime and back formats the fixed date with the current culture,
            // so the text written into the update depends on it.
            joinDate = Convert.ToDateTime(joinDate).ToString();

            var UserEntity = new UserEntity();
            UserEntity.__IsNewEntity = true;

            string ellanoId = Guid.NewGuid().ToString();
            // A Guid string without hyphens leaves 32 hex characters, which serve as the user's
            // new ellano id.
            ellanoId = ellanoId.Replace("-", "");

            var dbContext = DependencyConfig.Resolve<IDbContext>();
            UserEntity.EllanoId = ellanoId;

            var response = new ActionResponse<ExpandoObject>();

            UserEntity.DefaultTenantId = request.Identity.TenantId;

            var formManager = DependencyConfig.Resolve<IFormManager>();
            // The form is loaded by IdValue so that its installed app id can be set on the entity
            // and in the update.
            var form = await formManager.GetFormAsync(reqst, Convert.ToInt64(IdValue));

            UserEntity.InstalledAppId = form.Result.FormInstalledAppId;

            // The statement is built by concatenating values into the text and runs before any
            // role lookup, so the user row already holds the new ellanoid and join date when
            // later steps use it. With userid 0 it matches no row unless a row has that id.
            string sql_param = "update ellanocmn_users set ellanoid='" + ellanoId + "',installedappid=" + form.Result.FormInstalledAppId.ToString() + ",joindate='" + joinDate + "',titleid=" + (1).ToString() + ",loginenabled=" + false.ToString() + ", defaultpartitionid =" + (0).ToString() + " where userid=" + userid.ToString() + "";

            await dbContext.ExecuteAsync(GetConnection(request), sql_param, InstructionType.Sql, null);

            string rolesList = "";
            {
                //Designation Roles
                if (requestObj.ContainsKey("designationid_designationname") && (string.IsNullOrEmpty(Convert.ToString(requestObj["designationid_designationname"])) == false && Convert.ToString(requestObj["designationid_designationname"]) != "0"))
                {
                    // Clearing the filter first keeps only the designation-name condition on reqst
                    // for this lookup.
                    reqst.Filter(null);
                    var designationExp = Exp.Eq("designationname", Convert.ToString(requestObj["designationid_designationname"]));
                    reqst.Filter(designationExp);

                    var designationSelect = new Select("galmeliocrm_designations").Columns("defaultroles")
                        .Where(designationExp);
                    string query = designationSelect.ToString();

                    desigId = 0;
                    // The scalar result is cast to string and is null when no designation has that
                    // name; desigId was reset just above, so the lookup by id is skipped.
                    rolesList = (string)await dbContext.ExecuteScalarAsync<object>(GetConnection(reqst), query, InstructionType.Sql, designationSelect.GetParameters(SqlDialect.Default()));
                }

                // Reached with a nonzero id only when no usable designation name was sent and
                // designationid was present.
                if (desigId != 0)
                {
                    var select = new Select("galmeliocrm_designations").AllColumns();

                    var filter = reqst.Filter();
                    var parameters = new List<Parameter>();
                    // The id condition is ANDed onto whatever filter reqst already holds, and that
                    // combined filter becomes the query's where clause.
                    filter &= Exp.Eq("designationid", Convert.ToInt64(desigId));
                    parameters.Add(new Parameter("@designationid", Convert.ToInt64(desigId)));

                    reqst.Filter(filter);

                    var exp = reqst.GetSettings().Filter;

                    var query = select.Where(select.Where() & exp).ToString();

                    var dt = await dbContext.GetTableAsync(GetConnection(request), query, InstructionType.Sql, parameters);

                    if (dt.Rows.Count > 0)
                    {
                        // Only the first matching designation row supplies the roles.
                        rolesList = dt.Rows[0]["defaultroles"].ToString();
                    }
                }

                //RolesList


                if (string.IsNullOrEmpty(rolesList) == false && rolesList != "0")
                {
                    // For example "3|7|" splits into "3", "7" and "", so roles 3 and 7 are handled
                    // and the empty piece is skipped; each non-empty piece must parse as a long.
                    for (int i = 0; i < rolesList.Split('|').Length; i++)
                    {
                        if (string.IsNullOrEmpty(rolesList.Split('|')[i]) == false)
                        {
                            //add role here
                            {
                                var select = new Select("ellanopermissions_userroles").AllColumns();
                                // reqst1 is rebuilt from the request for each role; its filter is
                                // extended with user and role and then stored on reqst, whose
                                // settings give the query its expression.
                                SelectRequest reqst1 = SelectRequest.FromRequest(request);

                                var filter = reqst1.Filter();
                                var parameters = new List<Parameter>();
                                filter &= Exp.Eq("userid", Convert.ToInt64(userid));
                                filter &= Exp.Eq("roleid", Convert.ToInt64(rolesList.Split('|')[i]));

                                parameters.Add(new Parameter("@userid", Convert.ToInt64(userid)));
                                parameters.Add(new Parameter("@roleid", Convert.ToInt64(rolesList.Split('|')[i])));

                                reqst.Filter(filter);

                                var exp = reqst.GetSettings().Filter;

                                var query = select.Where(select.Where() & exp).ToString();

                                var dt = await dbContext.GetTableAsync(GetConnection(request), query, InstructionType.Sql, parameters);



                                // A role is inserted only when no row already links this user to
                                // it, so repeating the action adds no duplicate links; a null
                                // table inserts nothing.
                                if (dt != null && dt.Rows.Count == 0)
                                {
                                    // Each role gets its own transaction, and the commit runs only
                                    // when this call started it, leaving an outer transaction to
                                    // whoever began it.
                                    using (RequestTransaction trans = await request.BeginTransactionAsync())
                                    {
                                        var requestObject = new Dictionary<string, object>
                                    {
                                        { "userid", userid},
                                        { "roleid", Convert.ToInt64(rolesList.Split('|')[i])},
                                        { "issysgenerated", false},
                                        { "__Id", 0},
                                        { "__IsNewEntity", true},
                                        { "statusid", 0},
                                    };

                                        // Id 0 with IsNewEntity and IsIdentity asks for an insert
                                        // whose userroleid key the database generates.
                                        var options = new EntityOptions()
                                        {
                                            IsIdentity = true,
                                            IsNewEntity = true,
                                            IsExcludeFromAudit = false,
                                            Id = 0,
                                            TableName = "ellanopermissions_userroles",
                                            PkColumn = "userroleid"
                                        };
                                        var respo = await _repository.SaveAsync(request, options, requestObject);
                                        if (trans.StartedLocal) await request.CommitTransactionAsync();
                                    }
                                }
                            }
                        }
                    }
                }

            }

            // With userid 0 no membership user is saved, although role links may already have been
            // added for id 0.
            if (userid != 0)
            {
                var tenantId = request.Identity.TenantId;

                var membershipManager = DependencyConfig.Resolve<IMembershipManager>();
                // When no membership manager resolves, this step is skipped and the action still
                // succeeds.
                if (membershipManager != null)
                {
                    var nsRequest = new NsUser()
                    {
                        RefId = userid,
                        PhoneNumber = phonenumber,
                        EmailAddress = emailaddress,
                        DefaultTenantId = tenantId,
                        EllanoId = ellanoId
                    };

                    var resUser = await membershipManager.SaveNsUserAsync(request, nsRequest);

                    // An Error status ends the action with code "2"; the update and any role rows
                    // saved above are not undone here.
                    if (resUser.Status == ResponseStatus.Error)
                    {
                        return ActionResponse<FormActionResponse>.CreateErrorResponse("2", "Issue in Ns User Saving.");
                    }
                }
            }
            // The response returns the same mapped object and the caller's default primary key
            // value.
            var provider = new FormActionResponse();
            provider.Obj = MapObject as ExpandoObject;
            provider.PkValue = defaultPKValue;

            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Success", provider);
        }

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            // Unpacks the provider object into the argument list of the main overload.
            return await ExecuteAsync(request, providerObject.IdValue, providerObject.RequestObject, providerObject.DocParametersList, providerObject.DefaultPKValue);
        }

        /// <summary>
        /// Builds a new one-entry list on each access, holding the same key as UniqueId.
        /// </summary>
        public List<UniqueKey> AppliedApps { get { return new List<UniqueKey>() { Resources.Actions.Users }; } }
    }
}
