/*
 * Carries only the unique id string of an app key beyond what BaseProvider supplies; App exposes
 * one as Appkey.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class AppKeys : BaseProvider
    {
        #region #1 Constructors 'Public'
        public AppKeys()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string UniqueId { get; set; }
        #endregion
    }
}
