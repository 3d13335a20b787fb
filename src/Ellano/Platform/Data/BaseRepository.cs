/*
 * Base for data repositories: it resolves a shared database context, builds per-request connection
 * details and prepares column dictionaries before writes. SetDefaultValues fills audit and
 * location columns from the request identity and keeps or drops creation columns depending on
 * whether the row is new. It then strips helper keys starting with "__" through
 * ConvertToDictionary. A follower row is recorded for each non-zero user column, either queued in
 * FollowerPool under the transaction id or checked and inserted at once. Audit records are either
 * handed to the audit manager or queued in AuditPool under the same transaction id.
 */
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data.Enums;
using Ellano.Security.Principal;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Ellano.Platform.Data
{
    public abstract class BaseRepository
    {
        /// <summary>
        /// Resolved once per repository instance in the constructor, so the dependency container
        /// must be configured before any subclass is created.
        /// </summary>
        protected readonly IDbContext _dbContext = null;
        /// <summary>
        /// Static, so the configured timeout is read once for the type and shared by every
        /// connection built here.
        /// </summary>
        protected static readonly int _commandTimeOut = ConfigurationRegistry.CommandTimeOut();

        public BaseRepository()
        {
            this._dbContext = DependencyConfig.Resolve<IDbContext>();
        }

        /// <summary>
        /// The tenant id selects the database, and common requests use database id "0". Secure data
        /// is on if either the identity or the request asks for it, and the transaction and its id
        /// are passed through so calls can join the same transaction.
        /// </summary>
        protected ConnectionInfo GetConnection(Request request)
        {
            string databaseid = request.Identity.TenantId.ToString();
            if (request.IsCommonRequest)
                databaseid = "0";

            var coninfo = new ConnectionInfo
            {
                DatabaseId = databaseid,
                Transaction = request.Transaction,
                IsSecDataEnabled = (request.Identity.SecDataEnabled || request.IsSecDataEnabled),
                CommandTimeOut = BaseRepository._commandTimeOut,
                TransactionId = request.TransactionId
            };
            return coninfo;
        }

        protected IDictionary<string, object> SetDefaultValues(ActionRequest request, IDictionary<string, object> dict)
        {
            // Without both __Id and __IsNewEntity the method cannot tell an insert from an update.
            // In that case it only fills missing last-updated columns and returns the dictionary
            // as it is, with no "__" keys removed.
            if (!dict.ContainsKey("__Id") || !dict.ContainsKey("__IsNewEntity"))
            {
                //in factory we need lastupdated only
                var loggedinuserid = request.Identity == null ? 0 : request.Identity.UserId;
                var keys = dict.Keys.ToList();
                // Key checks ignore case, so a caller-supplied LastUpdatedBy is kept and no
                // duplicate lower-case key is added.
                if (!keys.Any(x => x.ToLower() == "lastupdatedby"))
                {
                    dict.Add("lastupdatedby", loggedinuserid);
                }
                if (!keys.Any(x => x.ToLower() == "lastupdateddate"))
                {
                    dict.Add("lastupdateddate", DateTime.UtcNow);
                }
                return dict;
            }
            else
            {
                var identity = request.Identity;
                long user = 0;
                long source = 0;
                decimal latid = 0;
                decimal lngid = 0;
                DateTime date = DateTime.UtcNow;
                string version = string.Empty;
                if (identity != null)
                {
                    user = identity.UserId;
                    source = identity.SourceId;
                    // A missing or unparsable coordinate leaves the value at 0.
                    decimal.TryParse(identity.Latd, out latid);
                    decimal.TryParse(identity.LgId, out lngid);

                    if (dict != null)
                    {
                        dict["ipaddress"] = identity.IpAddress;

                        // The identity's tenant replaces tenantid when it is missing or "0", and
                        // always when the request has secure data enabled; for example, tenantid 0
                        // with identity tenant 42 becomes 42.
                        if (!(dict.ContainsKey("tenantid") && dict["tenantid"].ToString() != "0") || request.IsSecDataEnabled)
                            dict["tenantid"] = identity.TenantId;
                    }
                }
                if (dict != null)
                {
                    // A missing, null, empty or all-zero versionguid gets a new GUID, and any
                    // other value is kept.
                    if (!dict.ContainsKey("versionguid") || dict["versionguid"] == null)
                        version = Guid.NewGuid().ToString();
                    else if (!string.IsNullOrEmpty(dict["versionguid"].ToString()) && dict["versionguid"].ToString() != Guid.Empty.ToString())
                        version = dict["versionguid"].ToString();
                    else
                        version = Guid.NewGuid().ToString();

                    // A statusid of 0 becomes 1, and any other value is converted to int and kept.
                    int statusid = 1;
                    if (dict["statusid"].ToString() != "0")
                    {
                        statusid = Convert.ToInt32(dict["statusid"]);
                    }

                    // A row counts as new when __Id is "0" or __IsNewEntity parses as true. Only
                    // then are the creation, location, source, version and device columns written.
                    if (dict["__Id"].ToString() == "0" ||
                        bool.Parse(dict["__IsNewEntity"].ToString()))
                    {
                        dict["createdby"] = user;
                        dict["createddate"] = date;
                        dict["statusid"] = statusid;
                        dict["latid"] = latid;
                        dict["lngid"] = lngid;
                        dict["sourceid"] = source;
                        dict["versionguid"] = version;
                        dict["deviceid"] = request.Identity.DeviceId;
                    }
                    else
                    {
                        // On update these creation-time columns are dropped from the dictionary,
                        // so they are not among the values passed on.
                        var removals = new string[] { "createdby", "createddate", "latid", "lngid", "sourceid", "deviceid", "tenantid", "ownerid", "remoteid" };
                        foreach (var item in removals)
                        {
                            if (dict.Keys.Contains(item))
                                dict.Remove(item);
                        }
                    }
                    // Last-updated columns are written for both new and existing rows, replacing
                    // any supplied value.
                    dict["lastupdatedby"] = user;
                    dict["lastupdateddate"] = date;
                }
                // Removes __Id, __IsNewEntity and any other "__" key before the dictionary is
                // returned.
                dict = ConvertToDictionary(dict);
                return dict;
            }
        }

        protected IDictionary<string, object> ConvertToDictionary(IDictionary<string, object> dict)
        {
            return this.ConvertToDictionary(dict, true);
        }

        /// <summary>
        /// With excludeIds false the same instance is returned. Otherwise a new dictionary is built
        /// without keys that start with "__"; for example, {__Id: 5, name: "a"} becomes {name:
        /// "a"}.
        /// </summary>
        protected IDictionary<string, object> ConvertToDictionary(IDictionary<string, object> obj, bool excludeIds)
        {
            IDictionary<string, object> retval = obj;
            if (!excludeIds)
            {
                return retval;
            }
            else
            {
                var data = new Dictionary<string, object>();
                foreach (var io in retval)
                {
                    if (!io.Key.StartsWith("__"))
                    {
                        data.Add(io.Key, io.Value);
                    }
                }
                return data;
            }
        }

        /// <summary>
        /// Builds one follower insert per user column with a non-zero value and queues it in
        /// FollowerPool under the request's transaction id, without checking for an existing row.
        /// The record id comes from the "_Id" key when present, else from pkId. User column values
        /// must be boxed longs, because the cast is an unboxing conversion.
        /// </summary>
        protected void AddFollowersToQueue(SelectRequest srequest, List<string> userColumns, IDictionary<string, object> dict, long pkId)
        {
            if (userColumns.Count > 0)
            {
                object pkvalue;
                if (dict.ContainsKey("_Id"))
                    pkvalue = dict["_Id"];
                else
                    pkvalue = pkId;

                for (int i = 0; i < userColumns.Count; i++)
                {
                    var user = userColumns[i];
                    var uservalue = Convert.ToInt64(0);
                    if (dict.ContainsKey(user))
                    {
                        uservalue = (long)dict[user];
                    }

                    if (uservalue != 0)
                    {
                        // Formatted with the invariant culture, so the date text does not depend
                        // on the server's regional settings.
                        var date = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                        var followersql = "INSERT into ellanocmn_followers(followguid, statusid, userid, refguid, issystemgenerated, ismanager, versionguid, createddate, createdby, lastupdateddate, lastupdatedby, latid, lngid, sourceid, ownerid, remoteid, tenantid, ipaddress, followid,refid) VALUES(null, 1, " + uservalue.ToString() + ", N'00000000-0000-0000-0000-000000000000', 'true', 'false', uuid_generate_v4(),'" + date + "', " + srequest.Identity.UserId.ToString() + ",'" + date + "'," + srequest.Identity.UserId.ToString() + ", 0, 0, 0, 0, N'', " + srequest.Identity.TenantId.ToString() + ", NULL, " + (pkvalue != null ? Convert.ToInt64(pkvalue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) : null) + ",0)";
                        FollowerPool.Add(srequest.TransactionId.ToString(), new Data.Follower() { Query = followersql, UserId = uservalue, PkId = (long)pkvalue });
                    }
                }
            }
        }

        /// <summary>
        /// Synchronous wrapper that blocks the calling thread until AddFollowersAsync finishes.
        /// </summary>
        protected void AddFollowers(SelectRequest srequest, List<string> userColumns, IDictionary<string, object> dict, long pkId)
        {
            this.AddFollowersAsync(srequest, userColumns, dict, pkId).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Unlike AddFollowersToQueue, this writes at once and skips a user who already follows the
        /// record.
        /// </summary>
        protected async Task AddFollowersAsync(SelectRequest srequest, List<string> userColumns, IDictionary<string, object> dict, long pkId)
        {
            if (userColumns.Count > 0)
            {
                object pkvalue;
                if (dict.ContainsKey("_Id"))
                    pkvalue = dict["_Id"];
                else
                    pkvalue = pkId;

                for (int i = 0; i < userColumns.Count; i++)
                {
                    var user = userColumns[i];
                    var uservalue = Convert.ToInt64(0);
                    if (dict.ContainsKey(user))
                    {
                        uservalue = (long)dict[user];
                    }

                    if (uservalue != 0)
                    {
                        // The request's own filter is combined with the user and record id, so the
                        // existence check is also narrowed by whatever that filter restricts.
                        var exp = srequest.Filter();
                        exp = exp & (Exp.Eq("userid", uservalue) & Exp.Eq("followId", pkvalue));
                        var select = new Select("ellanocmn_followers")
                            .Columns("userid").Where(exp);

                        //Execute query
                        string sql = select.ToString(_dbContext.Dialect);
                        var connection = GetConnection(srequest);
                        var followerinfo = await _dbContext.ExecuteScalarAsync<object>(connection, sql, InstructionType.Select, select.GetParameters(_dbContext.Dialect));

                        //if there is no exist info on followers table for this user's pk id, add info
                        if (followerinfo == null)
                        {
                            var date = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                            var followersql = "INSERT into ellanocmn_followers(followguid, statusid, userid, refguid, issystemgenerated, ismanager, versionguid, createddate, createdby, lastupdateddate, lastupdatedby, latid, lngid, sourceid, ownerid, remoteid, tenantid, ipaddress, followid,refid) VALUES(null, 1, " + uservalue.ToString() + ", N'00000000-0000-0000-0000-000000000000', 'true', 'false', uuid_generate_v4(),'" + date + "', " + srequest.Identity.UserId.ToString() + ",'" + date + "'," + srequest.Identity.UserId.ToString() + ", 0, 0, 0, 0, N'', " + srequest.Identity.TenantId.ToString() + ", NULL, " + (pkvalue != null ? Convert.ToInt64(pkvalue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) : null) + ",0)";
                            // Uses the same connection details as the existence check, so it joins
                            // the request's transaction when one is set.
                            await _dbContext.ExecuteScalarAsync<string>(connection, followersql, InstructionType.Select, select.GetParameters(_dbContext.Dialect));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only attributes declared directly on the entity's runtime type, not inherited
        /// ones. Without an AuditAttribute the entity is audited.
        /// </summary>
        protected bool IsExcludeFromAudit(IEntity objecttype)
        {
            var attributes = objecttype.GetType().GetCustomAttributes(false);
            var attribute = attributes.Where(x => x is Data.AuditAttribute)
                                .Select(x => x).FirstOrDefault();

            if (attribute is AuditAttribute discard)
            {
                return discard.IsExcludefromAudit;
            }

            return false;
        }

        /// <summary>
        /// The audit manager is resolved on each call, and its save is started without being
        /// awaited, so this method returns before the save completes.
        /// </summary>
        protected void Audit(ActionRequest request, AuditProcess auditObj)
        {
            var auditProvider = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Managers.IAuditManager>();
            auditProvider.SaveAuditObjectAsync(request, auditObj);
        }

        /// <summary>
        /// Queues the audit record under the transaction id instead of saving it now.
        /// </summary>
        protected void AddToAuditPool(ActionRequest request, AuditProcess auditObj)
        {
            AuditPool.Add(request.TransactionId.ToString(), auditObj);
        }

        protected void SaveFollowers(List<string> contactColumns, List<long> oldValues, List<long> newValues)
        {
            var newFollowers = newValues.Except(oldValues);
            var obsoleteFollowers = oldValues.Except(newValues);
        }
    }
}
