/*
 * Describes a tag with its category, group, parent and root tag, and builds the query that loads
 * it. GetQuery reads the tags table and joins it to itself twice: on parentid for the immediate
 * parent and on parentrootid for the root. It adds category and group names from their own tables.
 * Derived columns give a combined tag-and-root label and a display style name, and rows sort by
 * tag name.
 */
using System;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
	public class RootParent : BaseInfo, IInfo
	{
		#region Properties 
		
		public long TagId { get; set; }
		public string TagName { get; set; }
		public long TagCategoryId { get; set; }
		public string CategoryName {get;set;}
		public bool IsSystemGenerated {get;set;}
		public string ColorCode {get;set;}
		public long LobId { get; set; }
		public long ParentId {get; set;}
		public bool IsRequired {get;set;}
		public bool IsMultiple {get;set;}
		public string LobName { get; set; }
		public string AppliedFor {get;set;}
		public bool IsGlobal { get; set; }
		public Guid RefGuid {get;set;}
		/// <summary>
		/// 0 rather than null when the tag has no parent, because the query wraps the parent join's
		/// tagid in COALESCE.
		/// </summary>
		public long ParentTagId {get; set;}
		public string ParentTagName {get;set;}
		public bool DisableGroups {get;set;}
		public Tag ParentDetails {get;set;} 
		public string TagImage {get;set;}
		public bool  IsSingleTag {get;set;}
		/// <summary>
		/// The query maps this value to showtype: 1 gives Select2, 2 gives Checkbox, and any other
		/// value the text '0'.
		/// </summary>
		public int TagShowTypeId{get;set;}
		/// <summary>
		/// Points at the root tag; the query joins on it to get parentrootname, which COALESCE
		/// makes an empty string when no root matches.
		/// </summary>
		public long ParentRootId {get;set;}
		#endregion

         /// <summary>
         /// Explicit values pin each member's number; TenantId names a column that the query
         /// selects although the class has no property for it.
         /// </summary>
         public enum Property
         {
             TagId = 0 , 
             TagName = 1,
             TagCategoryId = 2,
             ColorCode = 3,
             LobId = 4,
             ParentId = 5 , 
             IsRequired = 6 , 
             IsMultiple = 7,
             TenantId = 8 ,
             AppliedFor = 9 , 
             RefGuid = 10,
             ParentTagName = 11,
             IsSingleTag = 12
         }

		#region ITable Interface
		
		public string __TableName { get { return "vw_ellanocmn_tagsinfo"; } }

        public override Select GetQuery()
        {
            // The category join is inner, so a tag without a valid category is dropped, while the
            // parent, root and group joins are outer. tagrootname puts the root name in
            // parentheses after the tag name, so tag Red under root Colour gives Red(Colour) and,
            // with no root, Red(). A null tagname makes the whole label null.
            return new Select("ellanocmn_tags")
            .Columns(
                "ellanocmn_tags.tagid" , 
                "ellanocmn_tags.tagname" , 
                "ellanocmn_tags.displaytext" ,  
                "ellanocmn_tags.issystemgenerated" , 
                "ellanocmn_tags.colorcode" , 
                "ellanocmn_tags.parentid" , 
                "ellanocmn_tags.tagcategoryid" , 
                "ellanocmn_tags.isrequired" , 
                "ellanocmn_tags.ismultiple" , 
                "ellanocmn_tags.taggroupid" ,
                "ellanocmn_taggroups.groupname",
                "ellanocmn_tagcategories.categoryname",
                "ellanocmn_tags.tenantid" , 
                "ellanocmn_tags.refguid" , 
                "ellanocmn_tags.isglobal" , 
                "ellanocmn_tags.appliedfor" , 
                "COALESCE(parent.tagid, 0::bigint) AS parenttagid" , 
                "parent.tagname AS parenttagname",  
                "parent.displaytext AS parenttagdisplaytext",
                "ellanocmn_tagcategories.disablegroups",
                "ellanocmn_tags.tagimage",
                "ellanocmn_tags.tagshowtypeid",
                "ellanocmn_tags.parentrootid",
                "COALESCE(roottag.tagname, ''::character varying) AS parentrootname",
                "ellanocmn_tags.versionguid",
                "ellanocmn_tags.statusid",
                "ellanocmn_tags.createddate",
                "ellanocmn_tags.createdby",
                "ellanocmn_tags.lastupdateddate",
                "ellanocmn_tags.lastupdatedby",
                "ellanocmn_tags.latid",
                "ellanocmn_tags.lngid",
                "ellanocmn_tags.sourceid",
                "ellanocmn_tags.ownerid",
                "ellanocmn_tags.remoteid",
                "ellanocmn_tags.tagtypeid",
                "ellanocmn_tags.autotags",
                "ellanocmn_tags.docpropertyid",
                "((ellanocmn_tags.tagname::text || '('::bpchar::text) || COALESCE(roottag.tagname, ''::bpchar::character varying)::text) || ')'::bpchar::text AS tagrootname",
                "ellanocmn_tags.tagshowtypeid AS tagshowtype",
                "CASE WHEN ellanocmn_tags.tagshowtypeid = 1 THEN 'Select2'::text WHEN ellanocmn_tags.tagshowtypeid = 2 THEN 'Checkbox'::text ELSE '0'::text END AS showtype"
                )
            .InnerJoin("ellanocmn_tagcategories" , Exp.EqColumns("ellanocmn_tags.tagcategoryid" , "ellanocmn_tagcategories.tagcategoryid") )
            .LeftOuterJoin("ellanocmn_tags roottag" , Exp.EqColumns( "ellanocmn_tags.parentrootid" , "roottag.tagid") )
            .LeftOuterJoin("ellanocmn_tags parent" , Exp.EqColumns( "ellanocmn_tags.parentid" , "parent.tagid") )
            .LeftOuterJoin("ellanocmn_taggroups" ,Exp.EqColumns("ellanocmn_tags.taggroupid","ellanocmn_taggroups.taggroupid") );

        }

        /// <summary>
        /// Orders by tag name alone, so parents and children mix alphabetically rather than
        /// following the hierarchy.
        /// </summary>
        public  SortList GetDefaultSort()
        {

            return new SortList ( ) { new Sort ( "tagname" , SortOrder.Ascending ) } ;
        }

		#endregion
	}
}
