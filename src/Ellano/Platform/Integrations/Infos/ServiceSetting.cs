/*
 * Holds one service setting as a serializable read model. CallServiceAsync picks settings out of a
 * list by SettingTypeId or SettingName and uses their SettingValue to build requests, walk
 * response paths and format dates. The query reads the service settings table, sorted by index.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;
using Ellano.Platform.Integrations.Enums;

namespace Ellano.Platform.Integrations.Infos
{
  /// <summary>
  /// Read model of one service setting.
  /// </summary>
  [Serializable]
  public partial class ServiceSetting :BaseInfo, IInfo 
  { 

    public long ServiceSettingId { get; set; }
    public long ServiceId { get; set; }     
    public string UniqueId { get; set; }
    public long SettingId { get; set; }
    /// <summary>
    /// SettingName is also the placeholder key: a {{name}} in the request text is replaced by the
    /// SettingValue of the first setting with that name.
    /// </summary>
    public string SettingName { get; set; }
    public string SettingValue { get; set; }
    public int SettingTypeId { get; set; }
    
  public string SettingTypeName { get; set; }
  public string SettingSubType { get; set; }

  public int EncryptDecryptTypeId { get; set; }
  public bool IsInput { get; set; }
  public int SettingSubTypeId { get; set; }
  public int Index { get; set; }         
        #region IInfo implementation
        public override Select GetQuery()
        {
            return new Select("ellanointegrations_servicesettings");
        }
        /// <summary>
        /// This name carries an info_ prefix, unlike the table that GetQuery reads.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "info_ellanointegrations_servicesettings";
            }
        }

        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            // Settings are ordered by their index column.
            defaultSort.Add(new Sort("index", SortOrder.Asc));

            return defaultSort;
        }
        #endregion



    }
}
