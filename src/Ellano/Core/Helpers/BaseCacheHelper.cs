/*
 * Builds cache key prefixes scoped by tenant; tenant 0 leaves the tenant part out entirely.
 */
namespace Ellano.Core.Helpers
{
    public abstract class BaseCacheHelper
    {
        /// <summary>
        /// ("users", 42) gives "users_42_", ("users", 0) gives "users_", and a null or empty key
        /// gives "" whatever the tenant.
        /// </summary>
        protected string GetFormattedCacheKey(string cacheUniqueKey,long tenantid)
        {
            string strFinalCachekey = "";
            if (string.IsNullOrEmpty(cacheUniqueKey))
            {
                return strFinalCachekey;
            }
            if (tenantid == 0)
                strFinalCachekey = cacheUniqueKey + "_";
            else
                strFinalCachekey = cacheUniqueKey + "_" + tenantid + "_";
            return strFinalCachekey;
        }

        /// <summary>
        /// Tenant 42 gives "_42_"; tenant 0 gives "".
        /// </summary>
        protected string GetFormattedCacheKey(long tenantid)
        {
            string strFinalCachekey = "";
            if(tenantid!=0)
                 strFinalCachekey ="_"+ tenantid + "_";
            return strFinalCachekey;
        }
    }
}
