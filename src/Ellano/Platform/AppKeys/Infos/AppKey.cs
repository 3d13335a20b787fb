/*
 * Read model that AppKeyManager returns from GetSingleAsync and GetListAsync. GetQuery selects
 * every column of ellano_appkeys and selects uniqueid a second time as appkeyname, and
 * GetDefaultSort orders by AppKeyId ascending.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using Ellano.Data.Sql;
using Ellano.Platform.AppKeys.Entities;
using Ellano.Platform.Data;

namespace Ellano.Platform.AppKeys.Infos
{
    [Serializable]
    public class AppKey : BaseInfo, IInfo
    {
        
        public long AppKeyId { get; set; }
        public string UniqueId { get; set; }
        public bool IsDisableBranch { get; set; }
        public bool IsDisableLob { get; set; }

        public string __TableName
        {
            get
            {
                return "Ellano_Appkeys";
            }
        }

        public override Select GetQuery()
        {
            return new Select("ellano_appkeys").Columns("ellano_appkeys.*", "ellano_appkeys.uniqueid AS appkeyname");
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var list = new Ellano.Data.Sorting.SortList();
            list.Add(new Ellano.Data.Sorting.Sort("AppKeyId", Ellano.Data.Enums.SortOrder.Ascending));
            return list;
        }
        /// <summary>
        /// AppKeyManager turns these members into column names with ToString when filtering, so
        /// renaming one changes the column it matches; AppKeyName matches the alias in GetQuery.
        /// </summary>
        public enum Property
        {
            UniqueId,
            AppKeyId,
            AppKeyName
        }
    }
}
