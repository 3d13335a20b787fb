/*
 * Holds a development organisation's name, short code and description on top of BaseProvider; App
 * refers to one through DevOrg.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class DevOrg : BaseProvider
    {
        #region #1 Constructors 'Public'
        public DevOrg()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string DevOrgName { get; set; }
        public string ShortCode { get; set; }
        public string Description { get; set; }
        #endregion
    }
}
