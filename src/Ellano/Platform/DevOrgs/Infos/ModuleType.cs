/*
 * Serializable info record for module types. GetQuery returns a Select on the same table that
 * __TableName names, and GetDefaultSort returns a one-entry sort on the moduletypeid column.
 */
using System;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using static Ellano.Platform.DevOrgs.Infos.ModuleType;

namespace Ellano.Platform.DevOrgs.Infos
{
    /// <summary>
    /// Record describing a module type, read from ellanocmn_moduletypes.
    /// </summary>
    [Serializable]
    public class ModuleType : BaseInfo, IInfo
    {
        public enum Property { ModuleTypeId, ModuleTypeName,ShortCode }
        public long ModuleTypeId { get; set; }
        public string ModuleTypeName { get; set; }
        public string Description { get; set; }
        public string __TableName => "ellanocmn_moduletypes";
        public override Select GetQuery()
        {
            // A new Select is built on every call, so a caller that changes it does not affect the
            // query other callers get.
            return new Select("ellanocmn_moduletypes");
        }
        public SortList GetDefaultSort()
        {
            return new SortList
            {
                new Sort("moduletypeid"),
            };
        }
    }
}
