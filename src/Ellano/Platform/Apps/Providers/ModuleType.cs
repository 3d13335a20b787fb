/*
 * Holds a module type's name and description; App carries one as ModuleTypeExport beside its plain
 * ModuleType string.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class ModuleType : BaseProvider
    {
        #region #1 Constructors 'Public'
        public ModuleType()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string ModuleTypeName { get; set; }
        public string Description { get; set; }
        #endregion
    }
}
