/*
 * Holds one row of EllanoNavigation_KPIProvider: a named provider with a label, a query text with
 * its parameters, and a class name. It declares no GetQuery, so GetDefaultSort is its only
 * query-related member.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Themes.Infos
{
    [Serializable]
    public class KPIProvider : BaseInfo, IInfo
    {
        #region Enumerations

        new public enum Property
        {
            KPIProviderId,
            Query,
            Label,
            KPIProviderName
            
        }
        #endregion

        #region Common Properties

        public long KPIProviderId
        { get; set; }

        public string KPIProviderName
        { get; set; }

        public string Label
        { get; set; }

        public string Query
        { get; set; }

        public string QueryParameters
        { get; set; }

        public string Class
        { get; set; }

        #endregion

        public string __TableName => "EllanoNavigation_KPIProvider";

        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();

            // Property.KPIProviderId.ToString() yields "KPIProviderId", so renaming that enum
            // member changes the sort column.
            sortList.Add(new Sort(KPIProvider.Property.KPIProviderId.ToString(), SortOrder.Ascending));

            return sortList;
        }

    }
}
