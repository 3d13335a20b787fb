/*
 * Exposes HTTP GET diagnostics and maintenance endpoints under the /AppPerformance route: a fixed
 * running message, counters read from static variables of the analytics, data source, form and
 * membership modules, thread-pool figures, a forced garbage collection, and cache clearing by key,
 * by tenant or by both. Each cache action resolves ICacheHelper from DependencyConfig inside the
 * call, while only the logger comes in through the constructor.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Ellano.Platform.Apis;
using Ellano.Dependency;
using Ellano.Core.Helpers;
using Galmelio.Server.Web.Models;
using AnalyticsVariables = Ellano.Platform.Analytics.Resources.Variables;
using DataSourceVariables = Ellano.Platform.DataSources.Resources.Variables;
using FormVariables = Ellano.Platform.Forms.Resources.Variables;
using MembershipVariables = Ellano.Platform.Membership.Resources.Variables;

namespace Ellano.Web.Server.Controllers
{
    /// <summary>
    /// With [ApiController], a route value that fails binding, such as a non-numeric tenantid, gets
    /// an automatic 400 response before the action runs.
    /// </summary>
    [ApiController]
    [Route("[controller]")]
    public class AppPerformanceController : BaseApiController
    {

        private readonly ILogger<AppPerformanceController> _logger;

        public AppPerformanceController(ILogger<AppPerformanceController> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns fixed text, so a caller can see that the app answers requests.
        /// </summary>
        [HttpGet]
        public string Get() { return "App is Running....."; }


        /// <summary>
        /// Reads static members of other modules at request time with no locking, so counters may
        /// move between reads; the anonymous object is serialized with the property names written
        /// here, grouped by module.
        /// </summary>
        [HttpGet("stats")]
        public dynamic GetStats()
        {
            var data = new
            {
                analytics = new
                {
                    cachedReports = AnalyticsVariables.CachedReports,
                    reportReqCount = AnalyticsVariables.ReportRequestCount
                },
                sources = new
                {
                    mobileSourceCount = DataSourceVariables.DataApiList.Count,
                    postReqCount = DataSourceVariables.PostApiRequestCount,
                    getReqCount = DataSourceVariables.GetApiRequestCount
                },
                forms = new
                {
                    cachedForms = FormVariables.CachedForms,
                    formReqCount = FormVariables.FormRequestCount
                },
                users = new
                {
                    cachedUsers = MembershipVariables.CachedSessions
                }
            };
            return data;
        }

        /// <summary>
        /// Builds and returns the same snapshot as GetStats.
        /// </summary>
        [HttpGet("clear")]
        public dynamic ClearStaticObjects()
        {
            return GetStats();
        }

        [HttpGet("clean")]
        public void Clean()
        {
            // Forces a blocking collection of all generations; the void action sends an empty
            // success response.
            GC.Collect();
        }

        [HttpGet("threads")]
        public ThreadCount GetThreads()
        {
            ThreadCount pdata = new ThreadCount();

            // The minimums are how many threads the pool creates on demand before it starts
            // throttling new ones.
            ThreadPool.GetMinThreads(out int workerThreads, out int completionPortThreads);
            pdata.MinWorkerThreads = workerThreads;
            pdata.MinCompletionPortThreads = completionPortThreads;

            ThreadPool.GetMaxThreads(out int workerThreads2, out int completionPortThreads2);
            pdata.MaxWorkerThreads = workerThreads2;
            pdata.MaxCompletionPortThreads = completionPortThreads2;

            pdata.CurrentThreads = ThreadPool.ThreadCount;
            pdata.CompletedThreads = ThreadPool.CompletedWorkItemCount;
            // CompletedThreads and PendingThreads hold work-item counts, not thread counts, and
            // the completed count accumulates from process start.
            pdata.PendingThreads = ThreadPool.PendingWorkItemCount;

            // Available is the maximum minus the threads in use; for example, a maximum of 1000
            // workers with 5 busy gives 995.
            ThreadPool.GetAvailableThreads(out int workerThreads3, out int completionPortThreads3);
            pdata.AvailableThreads = workerThreads3;
            pdata.AvailableCompletedThreads = completionPortThreads3;

            return pdata;
        }

        [HttpGet("clearcache")]
        public string ClearCache()
        {
            var cacheSvc = DependencyConfig.Resolve<ICacheHelper>();
            cacheSvc.Clear();
            return "ALL CACHED VARIABLES WERE CLEARED FROM CACHE DB !!";

        }
        /// <summary>
        /// The lowercase route segment still binds to cacheUniqueKey because model binding ignores
        /// case; tenant 0 is passed as the tenant argument.
        /// </summary>
        [HttpGet("clearcache/cacheuniquekey/{cacheuniquekey}")]
        public string ClearCache(string cacheUniqueKey)
        {
            var cacheSvc = DependencyConfig.Resolve<ICacheHelper>();
            cacheSvc.Clear(cacheUniqueKey, 0);
            return "ALL CACHED VARIABLES WITH KEY '" + cacheUniqueKey + "' CLEARED FROM CACHE DB !!";

        }
        /// <summary>
        /// Same as the key-only route, but with the tenant id taken from the URL instead of 0.
        /// </summary>
        [HttpGet("clearcache/cacheuniquekey/{cacheuniquekey}/tenantid/{tenantid}")]
        public string ClearCache(string cacheUniqueKey, long tenantid)
        {
            var cacheSvc = DependencyConfig.Resolve<ICacheHelper>();
            cacheSvc.Clear(cacheUniqueKey, tenantid);
            return "ALL CACHED VARIABLES WITH KEY '" + cacheUniqueKey + "' CLEARED FROM CACHE DB FOR TENANT - " + tenantid;

        }
        /// <summary>
        /// The literal 'tenantid' segment keeps this route apart from the key routes, so no two
        /// ClearCache overloads match the same URL.
        /// </summary>
        [HttpGet("clearcache/tenantid/{tenantid}")]
        public string ClearCache(long tenantid)
        {
            ICacheHelper cacheSvc = DependencyConfig.Resolve<ICacheHelper>();
            cacheSvc.Clear(tenantid);
            return "ALL CACHED VARIABLES CLEARED FROM CACHE DB FOR TENANT - " + tenantid;

        }
    }
}
