/*
 * Ties a reason text to a stage by stage name, with a ReasonType number whose values are not
 * defined in this class.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class StageReason : BaseProvider
    {
        #region #1 Constructors 'Public'
        public StageReason()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string StageName { get; set; }
        public string Reason { get; set; }
        public int ReasonType { get; set; }
        #endregion
    }
}
