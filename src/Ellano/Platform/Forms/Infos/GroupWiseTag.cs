/*
 * Links a referenced record to a tag group within an installed app and loads those links with the
 * group's name. GetQuery returns every column of the link table plus groupname by joining tag
 * groups on taggroupid. The join is inner, so a link to a missing group is not returned, and rows
 * sort by groupwisetagid ascending.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Infos
{
    [Serializable]
	public class GroupWiseTag : BaseInfo, IInfo
	{
		#region Properties 
		
		public long GroupWiseTagId { get; set; }
		public long RefId { get; set; }
		public long TagGroupId { get; set; }
		public string GroupName { get; set; }
		public long InstalledAppId { get; set; }
		
		public List<TagItem> TagItems { get; set;}
		public string LinkTagIds { get; set;}
		public string TagCollectionIds { get; set;}
		#endregion

         public enum Property
         {
             RefId = 0 , 
             TagGroupId = 1 , 
             InstalledAppId = 2
         }

		#region ITable Interface
		
		/// <summary>
		/// Names the same base table that GetQuery selects from, not a view.
		/// </summary>
		public string __TableName { get { return "ellanocmn_groupwisetags"; } }

        public override Select GetQuery()
        {
            return new Select("ellanocmn_groupwisetags")
            .Columns("ellanocmn_taggroups.groupname,ellanocmn_groupwisetags.*")
            .InnerJoin("ellanocmn_taggroups",Exp.EqColumns("ellanocmn_groupwisetags.taggroupid","ellanocmn_taggroups.taggroupid"));
        }

        public  SortList GetDefaultSort()
        {
            return new SortList ( ) { new Sort ("groupwisetagid" , SortOrder.Ascending ) } ;
        }

		#endregion
	}
}
