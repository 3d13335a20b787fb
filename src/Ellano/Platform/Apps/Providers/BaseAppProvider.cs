/*
 * Base for app managers that adds two virtual names, StageUpdateTable and GroupColumnName, for
 * subclasses to override.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Apps.Infos;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public abstract class BaseAppProvider : BaseManager
    {
        #region #6 Properties 'Public Virtual'
        public virtual string StageUpdateTable
        {
            get
            {
                // A subclass that does not override this yields an empty string, not null;
                // GroupColumnName behaves the same way.
                return "";
            }
        }
        public virtual string GroupColumnName
        {
            get
            {
                return "";
            }
        }
        #endregion
    }
}
