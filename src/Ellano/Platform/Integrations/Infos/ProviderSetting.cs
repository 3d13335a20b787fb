/*
 * Maps rows of the ellanointegrations_providersettings table to a serializable read model:
 * GetQuery selects from that table with no join or column list, __TableName reports the same name,
 * and GetDefaultSort orders by providersettingid ascending.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Integrations.Enums;
namespace Ellano.Platform.Integrations.Infos
{
  /// <summary>
  /// Read model of one provider setting, read straight from its table.
  /// </summary>
  [Serializable]
  public class ProviderSetting :BaseInfo, IInfo 
  { 
    public long ProviderSettingId { get; set; }

    public long ProviderId { get; set; }

    public string UniqueId { get; set; }

    public string SettingName { get; set; }

    public string SettingValue { get; set; }

    public string SettingTypeName { get; set; }

    public string SettingSubType { get; set; }

    public int SettingTypeId { get; set; }

    public int EncryptDecryptTypeId { get; set; }

    public bool IsInput { get; set; }

    public int SettingSubTypeId { get; set; }

    public int Index { get; set; }


    /// <summary>
    /// ProviderId is the only property named here for filtering.
    /// </summary>
    public enum Property
    {
        ProviderId
    }
        #region IInfo implementation
        public override Select GetQuery()
        {
            return new Select("ellanointegrations_providersettings");
        }
        /// <summary>
        /// Matches the table GetQuery reads from, unlike Integrator, whose reported name differs
        /// from its query table.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "ellanointegrations_providersettings";
            }
        }

        public SortList GetDefaultSort()
        {
            // A new SortList is built on each call, so a caller may add to the returned list
            // without changing the default seen by later callers.
            var defaultSort = new SortList();

            defaultSort.Add(new Sort("providersettingid", SortOrder.Asc));

            return defaultSort;
        }
        #endregion



    }
}
