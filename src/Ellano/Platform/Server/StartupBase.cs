/*
 * Bootstraps the platform in stages that a derived startup calls in order. RegisterDependencies
 * builds the container, and RegisterRequiredServices fills it with repositories, database
 * contexts, token, log, cache and file helpers, plus the default SQL and NoSQL dialects and the
 * BSON class maps. RegisterCommonDataBases then registers the common databases, creating them
 * first where needed. RegisterEvents must come after that, since its log writer reads those
 * databases; it hooks the transaction, reminder, cache and database-registration events. During a
 * transaction, commit delegates are stashed while committing, and once committed the series queue
 * proceeds, audits are saved and the delegates run; rolling back aborts the queued series.
 */
using MongoDB.Bson.Serialization;
using Microsoft.AspNetCore.SignalR.Client;
using Ellano.Configurations;
using Ellano.Core.Helpers;
using Ellano.Helpers.FileHelper;
using Ellano.Core.Loggers;
using Ellano.Data;
using Ellano.Data.DbProviders.MongoDbProvider;
using Ellano.Data.DbProviders.PgSqlDbProvider;
using Ellano.Data.NoSql;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Communications.Core;
using Ellano.Platform.Communications.Hubs;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders;
using Ellano.Platform.Reminders.Entities;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Series;
using Ellano.Platform.Series.Providers;
using Ellano.Security;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using Ellano.Security.Principal;
using Microsoft.AspNetCore.Http;
using System;
using System.Net.Http;
using Ellano.Core;
using Ellano.Web.Server;
using System.Collections.Generic;
using SqlDialect = Ellano.Data.Sql.SqlDialect;
using NoSqlDialect = Ellano.Data.NoSql.NoSqlDialect;
using ConnectionInfo = Ellano.Data.ConnectionInfo;

namespace Ellano.Platform.Server
{
    public abstract class StartupBase
    {
        /// <summary>
        /// Backing field for Configuration, null until the derived startup assigns it;
        /// RegisterHelpers and RegisterCommonDataBases index into it, so it must be set before they
        /// run.
        /// </summary>
        IConfiguration _configuration = null;
        /// <summary>
        /// Read json configurations
        /// </summary>
        protected IConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                _configuration = value;
            }
        }

        protected void RegisterDependencies()
        {
            DependencyConfig.Register();
        }

        protected void RegisterRequiredServices()
        {
            // Resolving the container needs DependencyConfig.Register, so RegisterDependencies has
            // to run first.
            var container = DependencyConfig.GetContainer();

            // The named registration sits beside the unnamed one; resolving IRepository without a
            // name yields Repository, and NsDbRepository needs its name.
            container.RegisterType<IRepository, NsDbRepository>("NsDbRepository");
            container.RegisterType<IRepository, Repository>();
            //Register Default sql and nosql databases
            SqlDialect.Default(new Ellano.Data.DbProviders.PgSqlDbProvider.DbContext().Dialect);
            NoSqlDialect.Default(new Ellano.Data.DbProviders.MongoDbProvider.DbContext().Dialect);

            container.RegisterType<IDbContext, Ellano.Data.DbProviders.PgSqlDbProvider.DbContext>();
            container.RegisterType<INsDbContext, Ellano.Data.DbProviders.MongoDbProvider.DbContext>();

            // Base64TokenHelper is the unnamed default; the AES helper is reached only by the name
            // "AESHelper".
            container.RegisterType<ITokenHelper, Base64TokenHelper>();
            container.RegisterType<ITokenHelper, AESTokenHelper>("AESHelper");

            // Registered by name because RegisterEvents resolves exactly "common" to build the log
            // writer list.
            container.RegisterType<ILogWriter, CommonMongoDbLogWriter>("common");
            RegisterHelpers(container);
            Serializer.Register();
            // MapBsonClasses runs again in RegisterEvents; its registered-type checks make the
            // second pass skip what this one mapped.
            MapBsonClasses();
        }

        private void RegisterHelpers(IEllanoContainer container)
        {
            // Both settings are compared as strings: "1", "2" or "3" pick a cache; anything else,
            // including a missing key, falls back to MemCacheHelper.
            string cacheProvider = Configuration["CacheProvider"];
            string fileProvider = Configuration["FileProvider"];

            // A named in-memory helper is registered whatever the provider, so "MemCacheHelper"
            // can always be resolved by name.
            container.RegisterType<ICacheHelper, MemCacheHelper>("MemCacheHelper");
            if (cacheProvider == "1")
            {
                container.RegisterType<ICacheHelper, MemCacheHelper>();
            }
            else if (cacheProvider == "2")
            {
                container.RegisterType<ICacheHelper, MongoDbCacheHelper>();
            }
            else if (cacheProvider == "3") //hybrid cache helper
            {
                // Hybrid mode makes HybridCacheHelper the default and keeps the Mongo one under
                // its own name; only this branch starts the refresh timer.
                container.RegisterType<ICacheHelper, HybridCacheHelper>();
                container.RegisterType<ICacheHelper, MongoDbCacheHelper>("MongoDbCacheHelper");

                //start timer to refresh cache for MongoDbCacheHelper
                InitiateCacheTimer();
            }
            else
            {
                container.RegisterType<ICacheHelper, MemCacheHelper>();
            }
            // Only "1" selects the shared file helper; every other value, or none, gives
            // FileHelper.
            if (fileProvider == "1")
            {
                container.RegisterType<IFileHelper, SharedFileHelper>();
            }
            else
            {
                container.RegisterType<IFileHelper, FileHelper>();
            }
        }

        protected void RegisterCommonDataBases()
        {
            string connectionString = ConfigurationRegistry.GetConnectionString("common");
            string rcs = ConfigurationRegistry.GetConnectionString("nsdb_remoteconnection");
            string commonnsDb = ConfigurationRegistry.GetConnectionString("common_nsdb");
            // The remote connection string holds a {{mongo_db}} placeholder, filled with the
            // common NoSQL database name before registration.
            string rc = rcs.Replace("{{mongo_db}}", commonnsDb);
            string templateConnectionString = ConfigurationRegistry.GetConnectionString("postgres");
            // Registry ids: "nsdb_0" is the common NoSQL store, "-1" the postgres template
            // database, and "0" the common SQL database below.
            DbRegistry.RegisterDatabase("nsdb_0", rc, commonnsDb);
            DbRegistry.RegisterDatabase("-1", templateConnectionString, "postgres");
            IDbContext _dbContext = DependencyConfig.Resolve<IDbContext>();
            bool commonDBExists = true;
            // Only the sandbox environment checks that the common database exists; elsewhere it is
            // assumed to exist and is registered directly.
            var environment = Configuration["AppSettings:Environment"];
            if (environment == "sandbox")
            {
                commonDBExists = _dbContext.DoesDatabaseExistsAsync(connectionString).GetAwaiter().GetResult();
            }
            if (commonDBExists)
            {
                DbRegistry.RegisterDatabase("0", connectionString, "tenantDb");
            }
            else
            {
                // Waited for, so the start holds until the bootstrap is done and its errors surface.
                createCommonDb(connectionString).GetAwaiter().GetResult();
            }
        }

        private void OnRegisterNewDatabase(string databaseid)
        {
            // Null or empty ids are ignored. As the handler for DbRegistry.OnRegisterNewDatabase,
            // it also registers each later registry entry with a freshly resolved IDbContext.
            if (!string.IsNullOrEmpty(databaseid))
            {
                IDbContext _dbContext = DependencyConfig.Resolve<IDbContext>();
                _dbContext.RegisterDatabase(databaseid);
            }
        }

        private async Task createCommonDb(string connString)
        {
            //check for commonDb
            ICommonManager commonManager = DependencyConfig.Resolve<ICommonManager>();
            // Creation must report Success, or the method throws with its message. The script and
            // template steps throw only on Error, so any other status lets them pass.
            var result = await commonManager.CreateCommonDbAsync(connString);
            if (result.Status == ResponseStatus.Success)
            {
                // The new database is registered as "0" before its scripts run and the template
                // database is created.
                DbRegistry.RegisterDatabase("0", connString, "galmelio_common");
                var commonResult = await commonManager.ExecuteCommonDBScriptAsync(connString);
                if (commonResult.Status == ResponseStatus.Error) throw new Exception(commonResult.Message);

                var tenantResult = await commonManager.CreateTemplateDBAsync(connString);
                if (tenantResult.Status == ResponseStatus.Error) throw new Exception(tenantResult.Message);
            }
            else
            {
                throw new Exception(result.Message);
            }
        }

        public void RegisterEvents()
        {
            // Only the commit handler is guarded by TransactionEnabled; the handlers added below
            // are subscribed again on every call.
            if (!Request.TransactionEnabled)
            {
                Request.TransactionEnabled = true;
                Request.OnTransactionCommited += OnTransactionCommited;
            }
            StartupConfig.Register();
            // The common log writer reads the common databases, registered by now.
            LogManager.Instance.Initialize(new LogFormatter(), new List<ILogWriter>() { DependencyConfig.Resolve<ILogWriter>("common") }, new List<ILogFilter>());
            MapBsonClasses();
            Request.OnTransactionRollingBack += OnTransactionRollingBack;
            Request.OnTransactionRolledBack += OnTransactionRolledBack;
            Request.OnTransactionComitting += OnTransactionCommitting;
            ReminderBrocker.OnNotificationCreated += ReminderBrocker_OnNotificationCreated;
            CacheManager.OnCacheValueUpdated += OnCacheValueUpdated;
            DbRegistry.OnRegisterNewDatabase += OnRegisterNewDatabase;
        }

        /// <summary>
        /// Serializes values held in object-typed members: the driver's default allows framework types only,
        /// this one the project's own classes too.
        /// </summary>
        public static readonly MongoDB.Bson.Serialization.Serializers.ObjectSerializer ProjectObjectSerializer =
            new MongoDB.Bson.Serialization.Serializers.ObjectSerializer(type => MongoDB.Bson.Serialization.Serializers.ObjectSerializer.DefaultAllowedTypes(type) || type.Assembly == typeof(StartupBase).Assembly);

        /// <summary>
        /// Map serializer methods to data classes
        /// </summary>
        private void MapBsonClasses()
        {
            // TryRegisterSerializer leaves an object serializer already in place, so the
            // project-aware one applies only if none was registered first.
            BsonSerializer.TryRegisterSerializer(ProjectObjectSerializer);
            IReflectionHelper reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
            // Three families are mapped: IEntity<string> implementers, IChildEntity implementers
            // and NBaseInfo subclasses. Each gets an automatic map that ignores extra elements, so
            // stored documents with fields the class lacks still deserialize.
            IEnumerable<Type> typeEntities = reflectionHelper.FindClassesOfType(typeof(IEntity<string>), false);
            foreach (var type in typeEntities)
            {
                if (BsonClassMap.IsClassMapRegistered(type)) continue;
                var cmap = new BsonClassMap(type);
                cmap.AutoMap();
                cmap.SetIgnoreExtraElements(true);
                BsonClassMap.RegisterClassMap(cmap);
            }

            IEnumerable<Type> typeChildEntities = reflectionHelper.FindClassesOfType(typeof(IChildEntity), false);
            foreach (var type in typeChildEntities)
            {
                if (BsonClassMap.IsClassMapRegistered(type)) continue;
                var cmap = new BsonClassMap(type);
                cmap.AutoMap();
                cmap.SetIgnoreExtraElements(true);
                BsonClassMap.RegisterClassMap(cmap);
            }

            IEnumerable<Type> typeInfos = reflectionHelper.FindClassesOfType(typeof(NBaseInfo), false);
            foreach (var type in typeInfos)
            {
                if (BsonClassMap.IsClassMapRegistered(type)) continue;
                var cmap = new BsonClassMap(type);
                cmap.AutoMap();
                cmap.SetIgnoreExtraElements(true);
                BsonClassMap.RegisterClassMap(cmap);
            }
            // Mapped with the default class map, so unlike the types above it does not ignore
            // extra elements.
            if (!BsonClassMap.IsClassMapRegistered(typeof(RedirectOptionsEntity)))
            {
                BsonClassMap.RegisterClassMap<RedirectOptionsEntity>();
            }
        }

        private void ReminderBrocker_OnNotificationCreated(ReminderObject reminderObject)
        {
            //NotificationHub
            try
            {
                var hubContext = HubHelper.Get<Ellano.Platform.Communications.Hubs.NotificationHub>();
                // The hub address is the two settings joined as they are, with no separator added.
                string notificationhuburl = ConfigurationRegistry.Configuration["notificationhuburl"] + ConfigurationRegistry.Configuration["hubname"];
                var connection = HubHelper.GetHubConnection(notificationhuburl);
                // The invocation is started but not awaited. Only exceptions raised while building
                // the connection or starting the call land in the catch and are dropped.
                var result = connection.InvokeAsync("GetUserOnlineStatus", reminderObject);
            }
            catch (Exception ex)
            {
            }
        }

        #region Transaction

        private void OnTransactionCommited(Request request)
        {
            // Runs after the commit in this order: series first, then audits, then the delegates
            // stashed by OnTransactionCommitting.
            CommitSeries(request);
            InvokeAudits(request);
            ExecuteTransactionDelegates(request);
        }
        /// <summary>
        /// Initialised Timer to refresh cache for all avaiable cache Instances
        /// for now it will loop over HybridCacheHelper and MongoDbCacheHelper
        /// </summary>
        private void InitiateCacheTimer()
        {
            // Fires every 5000 ms and repeats; each tick refreshes whatever ICacheHelper resolves
            // to as the default.
            System.Timers.Timer timer = new System.Timers.Timer(5000);
            timer.AutoReset = true;
            timer.Elapsed += RefreshCache;
            timer.Start();
        }

        private static void RefreshCache(Object sender, System.Timers.ElapsedEventArgs e)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            cacheHelper.RefreshUpdates();
        }

        /// <summary>
        /// Update Updated Cache Value in local cache
        /// </summary>
        /// <param name="key"></param>
        /// <param name="options"></param>
        private void OnCacheValueUpdated(CacheKey key, CacheOptions options)
        {
            // Handler for CacheManager.OnCacheValueUpdated; it pushes the changed key into the
            // default cache helper's local copy.
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            cacheHelper.Refresh(key, options);
        }

        private void CommitSeries(Request request)
        {
            // The series queued under this transaction id proceed, and the commit handler blocks
            // until they finish.
            SeriesQueue.Proceed(request.TransactionId.ToString()).GetAwaiter().GetResult();
        }

        public static void GenerateSeries(Request request)
        {
        }

        /// <summary>
        /// The flag flows with the async context, so work started from inside the audit update sees
        /// it set; the one-slot semaphore lets only one audit update run at a time across all
        /// instances.
        /// </summary>
        private static readonly System.Threading.AsyncLocal<bool> _processingAudits = new System.Threading.AsyncLocal<bool>();
        private static readonly System.Threading.SemaphoreSlim _auditProcessing = new System.Threading.SemaphoreSlim(1, 1);

        private async Task InvokeAudits(Request request)
        {
            AppIdentity identity = request.Identity;
            ActionRequest arequest = new ActionRequest() { Identity = identity, TransactionId = request.TransactionId, Transaction = request.Transaction };
            IAuditManager auditmanager = DependencyConfig.Resolve<IAuditManager>();
            // The pool is checked before saving. The update runs only when the transaction had
            // pooled audits and this flow is not already inside an update, so a commit nested in
            // the update saves its audits and skips waiting on the semaphore this flow holds.
            bool pooled = AuditPool.Fetch(request.TransactionId.ToString()) != null;
            await auditmanager.SaveAuditsAsync(arequest);
            if (!pooled || _processingAudits.Value) return;
            _processingAudits.Value = true;
            await _auditProcessing.WaitAsync();
            try { await auditmanager.UpdateTransactionAuditsAsync(new ActionRequest() { Identity = identity, TransactionId = request.TransactionId }); }
            finally { _auditProcessing.Release(); }
        }

        private void OnTransactionCommitting(Request request)
        {
            // Delegates are taken from the transaction while it is still committing and drained by
            // ExecuteTransactionDelegates after the commit.
            AddTransactionDelegatesToQueue(request);
        }

        private async Task CommitFollowersAsync(Request request)
        {
            // An empty transaction id skips everything; otherwise the pooled follower query runs
            // against the tenant's database, and the pool entry is removed even when there was no
            // query.
            if (request.TransactionId != Guid.Empty)
            {
                string sql = FollowerPool.GetQuery(request.TransactionId.ToString());
                if (!string.IsNullOrEmpty(sql))
                {
                    IDbContext _dbcontext = DependencyConfig.Resolve<IDbContext>();
                    ConnectionInfo conn = new ConnectionInfo() { DatabaseId = request.Identity.TenantId.ToString(), Transaction = request.Transaction, TransactionId = request.TransactionId };
                    await _dbcontext.ExecuteAsync(conn, sql, Ellano.Data.Enums.InstructionType.Text, null);
                }
                FollowerPool.Remove(request.TransactionId.ToString());
            }
        }

        private void OnTransactionRollingBack(Request request)
        {
            // Series queued by this request are aborted before the rollback completes.
            SeriesQueue.Abort(request);
        }

        private void OnTransactionRolledBack(Request request)
        {
        }

        /// <summary>
        /// Commit delegates are keyed by transaction id. They are added while committing and
        /// drained after the commit. The dictionary is static, so it is shared by every instance,
        /// and concurrent, as requests commit on different threads.
        /// </summary>
        private static IDictionary<string, List<Action>> _transactionActions = new System.Collections.Concurrent.ConcurrentDictionary<string, List<Action>>();

        private void ExecuteTransactionDelegates(Request request)
        {
            if (request.TransactionId != Guid.Empty && _transactionActions.ContainsKey(request.TransactionId.ToString()))
            {
                string key = request.TransactionId.ToString();
                if (!string.IsNullOrEmpty(key) && _transactionActions.ContainsKey(key))
                {
                    var actions = _transactionActions[key];
                    foreach (var action in actions)
                    {
                        // Each delegate is started on the thread pool and not awaited, so they may
                        // run in any order and after the entry is removed.
                        Task.Run(action);
                    }
                    if (_transactionActions.ContainsKey(key)) _transactionActions.Remove(key);
                }
            }
        }

        private void AddTransactionDelegatesToQueue(Request request)
        {
            if (request != null && request.Transaction != null)
            {
                var actions = request.Transaction.GetCommitDelegates();
                if (actions != null && actions.Count > 0)
                {
                    // IDictionary.Add throws on a duplicate key, so stashing twice for one
                    // transaction id before the drain fails.
                    _transactionActions.Add(request.TransactionId.ToString(), actions);
                }
            }
        }

        #endregion Transaction
    }
}
