/*
 * Maps rows of ellanointegrations_integrationproviders. GetQuery selects that table, __TableName
 * returns the same table name, and GetDefaultSort orders rows by integrationproviderid ascending.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Integrations.Infos
{
      [Serializable]
  public class IntegrationProvider :BaseInfo, IInfo 
  { 
	public long IntegrationProviderId { get; set; }
	public String ServiceName { get; set; }
	public String UniqueId { get; set; }
	public String ControllerClass { get; set; }
	
	public int ApiType { get; set; }	
    /// <summary>
    /// Names usable as filter or sort keys, in the same way other infos pass Property members
    /// through ToString.
    /// </summary>
    public enum Property
			{
				IntegrationProviderId,ServiceName,UniqueId,BussinessControllerClass
			}
	#region IInfo implementation

/// <summary>
/// No column list or join is given, so the column set is left to Select's default for the table.
/// </summary>
public override Select GetQuery()
{
        return new Select("ellanointegrations_integrationproviders");
}
public string __TableName
{
	get
    { 
	    return "ellanointegrations_integrationproviders";
    }
}

	 public SortList GetDefaultSort()
                {
                    var defaultSort = new SortList();
                    
                    defaultSort.Add(new Sort("integrationproviderid", SortOrder.Asc));
                    
                    return defaultSort;
                }

	#endregion



  }
}
