/*
 * Holds a stage status with numeric id, name, RefStatusId and a system-generated flag;
 * App.StageStatus holds a list of these.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Providers
{
    public class StageStatus : BaseProvider
    {
        #region #1 Constructors 'Public'
        public StageStatus()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public long StageStatusId { get; set; }
        public string StageStatusName { get; set; }
        public int RefStatusId { get; set; }
        public bool IsSystemGenerated { get; set; }
        #endregion
    }
}
