/*
 * Carries a dashboard group request: id, name, display index, icon, owning app, a view flag, and
 * lists of dashboard ids and of role ids that may view the group or are excluded.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Themes.Requests
{
	public class DashboardGroup : BaseRequest
	{
		/// <summary>
		/// Lists audit and tenancy names such as CreatedDate, TenantId and RemoteId that this class
		/// does not declare.
		/// </summary>
		public enum Property{
			DashboardGroupId                                    ,    
			DashboardGroupName      ,    
			IconName                ,                
			DisplayIndex         ,            
			CreatedDate             ,                
			CreatedBy               ,
			StatusId ,
			LastUpdatedBy , 
			LastUpdatedDate,
			StatusName ,
			TenantId ,            
			SourceId ,            
			LatId ,               
			LngId ,               
			OwnerId ,             
			VersionGuiId ,        
			RemoteId 
		}	
		
		public long DashboardGroupId { get; set; }		
		public string DashboardGroupName { get; set; }
		public int DisplayIndex { get; set; }
		public bool ViewAll { get; set; }
		public string? IconName { get; set; }

		public List<long> Dashboards { get; set; }
        public List<long> ViewRoles { get; set; }
        public List<long> ExcludeRoles { get; set; }
		public long InstalledAppId { get; set; }
		
	}
}
