/*
 * Holds a module's name, short code and description on top of BaseProvider; App carries one as
 * ModuleExport beside its plain Module string.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class Module : BaseProvider
    {
        #region #1 Constructors 'Public'
        public Module()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string ModuleName { get; set; }
        public string ShortCode { get; set; }
        public string Description { get; set; }
        #endregion
    }
}
