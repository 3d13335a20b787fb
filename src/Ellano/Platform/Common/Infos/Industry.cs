/*
 * Holds one industry record from EllanoCommon_Industries: its name, description, unique id, file
 * path and tenant id, plus IsDefaultData and AppUniqueKeys. Only a default sort is declared here,
 * alphabetical by industry name.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    [Serializable]
    public class Industry : BaseInfo, IInfo, ICommonBaseInfo
    {
        /// <summary>
        /// Property lists six members. IsDefaultData, AppUniqueKeys and IndustryTenantId have no
        /// entry, so they cannot be named through this enum.
        /// </summary>
        public enum Property
        {
            IndustryId,
            IndustryName,
            Description,
            UniqueId,
            FilePath,
            TenantId
        }
        public long IndustryId
        {
            set;
            get;
        }
        public string IndustryName
        {
            set;
            get;
        }
        public string Description
        {
            set;
            get;
        }
        public string UniqueId
        {
            set;
            get;
        }
        public string FilePath
        {
            set;
            get;
        }
        public bool IsDefaultData
        {
            set;
            get;
        }
        public string AppUniqueKeys
        {
            set;
            get;
        }
        public long TenantId
        {
            set;
            get;
        }
        public long IndustryTenantId
        {
            set;
            get;
        }
        public string __TableName => "EllanoCommon_Industries";

        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            sl.Add(new Sort("IndustryName", SortOrder.Ascending));
            return sl;
        }
    }
}
