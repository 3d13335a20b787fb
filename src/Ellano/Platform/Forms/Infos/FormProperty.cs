/*
 * Describes one control placed on a form and builds the query that loads it with everything needed
 * to render and bind it. GetQuery starts from the form-property table and joins the form, the
 * form's default document type, the control and the section. It also optionally joins the document
 * property, its data type, the property's own document type and any subform, so each row carries
 * form, control, storage and layout details together. GetDefaultSort orders rows by row index, and
 * the Property enum gives selectable fields fixed numbers.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
	public class FormProperty : BaseInfo, IInfo
	{
		#region Properties 
		
		public long FormPropertyId { get; set; }
		public long DocPropertyId { get; set; }
		/// <summary>
		/// Comes from the form joined through formid; that join is inner, so a property whose form
		/// row is missing yields no row.
		/// </summary>
		public long FormId { get; set; }
		/// <summary>
		/// The control fields below, from ControlName through IsStaticControl and ControlAssembly,
		/// come from the control joined on this id; the join is inner, so a property with no
		/// matching control is dropped.
		/// </summary>
		public long ControlId { get; set; }
		public string FormName { get; set; }
		public long RowIndex { get; set; }
		public int FormPropertyStatusId { get; set;}
		public string PropertyHtmlText { get; set; }
		public bool IsRequired { get; set; }
		public bool IsSwitch { get; set; }
		public string LabelName { get; set; }
		public string PlaceHolder { get; set; }
		public int Width { get; set; }
		public string ControlName { get; set; }
		public string JsVariableName { get; set; }
		public string DocPropertyName { get; set; }
		/// <summary>
		/// Filled from the control's url column, aliased controljsurl so the column name matches
		/// this property.
		/// </summary>
		public string ControlJsUrl { get; set; }
		public string DocTypeName { get; set; }
		/// <summary>
		/// Selected through a CASE that gives false when DocPropertyId is 0 and otherwise the
		/// document property's own flag; IsMultiple and IsUnique follow the same rule, so a control
		/// with DocPropertyId 0 reads false for all three even though no document property joins.
		/// </summary>
		public bool IsDefault { get; set; }
		/// <summary>
		/// SectionId, SectionName and SectionType come from an inner join on sections, so a
		/// property must belong to an existing section to be returned.
		/// </summary>
		public long SectionId  { get; set; }
		public string SectionName { get; set; }
		public long SectionType { get; set; }
		public string ValidationId { get; set; }
		/// <summary>
		/// Taken from the document type left-joined on the form property's own doctypeid, so it can
		/// be absent; the form's default document type is joined separately under the alias
		/// defaultdoctype.
		/// </summary>
		public long DocTypeId { get; set; }
		public int Level { get; set; }
		public string DocTypeTableName { get; set; }
		public string ValidationType { get; set; }
		public string RegularExp { get; set; }
		public string ErrorMessage { get; set; }
		public string PropColumnName { get; set; }
		public string PrimaryKeyColumn { get; set; }
		public bool IsUnique { get; set; }
		public string GroupName { get; set; }
		public bool IsMultiple { get; set; }
		public string IncludedStages { get; set; }
		public string ExcludedStages { get; set; }
		/// <summary>
		/// Filled from the document type's uniqueid column through the alias doctypeuniquekey.
		/// </summary>
		public string DocTypeUniqueKey { get; set; }
		public string IncludedRoles { get; set; }
		public string ExcludedRoles { get; set; }
		public string SettingsPageUrl { get; set; }
		public string SettingJsVariableName { get; set; }
		public string ControlUniqueId { get; set; }
		public Enums.PropertyType PropertyType{ get; set; }
		public string FormPropertyName { get; set; }
		/// <summary>
		/// Reads 0 instead of null when no data type row joins, as happens when the document
		/// property is absent or has no matching data type.
		/// </summary>
		public long DataTypeId { get; set; }
		public string DataTypeName { get; set; }
		public string DataTypeUniqueId { get; set; }
		public string DocTypeViewName { get; set; }
		public string FormUniqueId { get; set; }
		public bool IsStaticControl { get; set; }
		/// <summary>
		/// COALESCE turns a missing subform into 0; because subforms are left-joined on
		/// formpropertyid, a property with two subform rows comes back twice, once per child form.
		/// </summary>
		public long ChildFormId {get;set;}
		/// <summary>
		/// The control's assembly column is selected twice, aliased controlassembly for this
		/// property and again under its own name.
		/// </summary>
		public string ControlAssembly {get;set;}
		public long FormInstalledAppId { get; set; }
		public long ParentFormPropertyId {get; set;}
		public bool IsHelp {get;set;}
		public string HelpText {get;set;}
		public int HelpDisplayType {get;set;}
		public string ValidationMessage {get;set;}
		
		#endregion

         /// <summary>
         /// Explicit values pin each member's number; TenantId and ControlTypeId name columns that
         /// GetQuery selects although the class declares no matching property.
         /// </summary>
         public enum Property
         {
             FormPropertyId = 0 , 
             FormPropertyName = 1,
             DocPropertyId = 2 , 
             FormId = 3 , 
             ControlId = 4 , 
             TenantId = 5 , 
             FormPropertyStatusId = 6 , 
             DocTypeId = 7 , 
             SectionId = 8 , 
             IncludedStages = 9 , 
             ControlName = 10 , 
             DocTypeName = 11 , 
             FormUniqueId = 12,
			 ParentFormPropertyId = 13,
             SectionName = 14,
             ControlTypeId = 15
         }

		#region ITable Interface
		
		/// <summary>
		/// Names a view, while GetQuery builds its statement from the base tables with joins.
		/// </summary>
		public string __TableName { get { return "vw_ellanoforms_formpropertiesinfo"; } }

        /// <summary>
        /// Casts such as 0::bigint are PostgreSQL syntax. Inner joins to forms, the default
        /// document type, controls and sections drop any form property lacking one of them. Left
        /// joins to document properties, data types, the property's document type and subforms keep
        /// the row, with nulls or the CASE and COALESCE defaults.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select("ellanoforms_formproperties")
            .Columns(
                "ellanoforms_forms.formid",
                "ellanoforms_forms.formname",
                "ellanoforms_forms.formuniqueid",
                "ellanoforms_docproperties.docpropertyname",
                "ellanoforms_formproperties.formpropertyid" ,
                "ellanoforms_formproperties.controltypeid" ,
                "ellanoforms_formproperties.docpropertyid" ,
                "ellanoforms_formproperties.tenantid" ,
                "ellanoforms_formproperties.versionguid" ,
                "ellanoforms_formproperties.rowindex" ,
                "ellanoforms_formproperties.formpropertystatusid" ,
                "ellanoforms_formproperties.propertyhtmltext" ,
                "ellanoforms_formproperties.isrequired" ,
                "ellanoforms_formproperties.isswitch" ,
                "ellanoforms_formproperties.labelname" ,
                "ellanoforms_formproperties.placeholder" , 
                "ellanoforms_formproperties.width" ,
                "ellanoforms_formproperties.ishelp" ,
                "ellanoforms_formproperties.helptext" ,
                "ellanoforms_formproperties.helpdisplaytype",
                "ellanoforms_controls.controlname",
                "ellanoforms_controls.assembly as controlassembly",
                "ellanoforms_controls.jsvariablename" ,
                "ellanoforms_controls.url AS controljsurl",
                "ellanoforms_doctypes.doctypename" ,
                "ellanoforms_doctypes.parentdoctypeid" ,
                "CASE WHEN ellanoforms_formproperties.docpropertyid = 0 THEN false ELSE ellanoforms_docproperties.isdefault END AS isdefault" ,
                "CASE WHEN ellanoforms_formproperties.docpropertyid = 0 THEN false ELSE ellanoforms_docproperties.ismultiple END AS ismultiple" ,
                "CASE WHEN ellanoforms_formproperties.docpropertyid = 0 THEN false ELSE ellanoforms_docproperties.isunique END AS isunique" ,
                "ellanoforms_sections.sectionid",
                "ellanoforms_sections.sectionname",
                "ellanoforms_sections.sectiontype",
                "ellanoforms_formproperties.controlid" ,
                "ellanoforms_doctypes.doctypeid" , 
                "ellanoforms_doctypes.doctypetablename" , 
                "ellanoforms_doctypes.primarykeycolumn" , 
                "ellanoforms_datatypes.datatypeuniqueid" ,
                "ellanoforms_docproperties.propcolumnname", 
                "ellanoforms_doctypes.uniqueid AS doctypeuniquekey" , 
                "ellanoforms_formproperties.includedroles" ,
                "ellanoforms_formproperties.excludedroles" ,
                "ellanoforms_formproperties.includedstages" ,
                "ellanoforms_formproperties.excludedstages",
                "ellanoforms_controls.settingspageurl",
                "ellanoforms_controls.settingjsvariablename",
                "ellanoforms_controls.controluniqueid",
                "ellanoforms_formproperties.formpropertyname",
                "CASE WHEN ellanoforms_datatypes.datatypeid IS NULL THEN 0::bigint ELSE ellanoforms_datatypes.datatypeid END AS datatypeid" , 
                "ellanoforms_datatypes.datatypename" , 
                "ellanoforms_doctypes.isidentity",
                "ellanoforms_doctypes.doctypeviewname",
                "ellanoforms_doctypes.isexcludefromaudit",
                "ellanoforms_controls.isstaticcontrol" ,
                "COALESCE(ellanoforms_subforms.childformid, 0::bigint) AS childformid",
                "ellanoforms_formproperties.propertytype",
                "ellanoforms_doctypes.partitioncolumn",
                "ellanoforms_doctypes.enablepartition",
                "ellanoforms_forms.forminstalledappid",
                "ellanoforms_forms.doctypeid AS defaultdoctypeid",
                "defaultdoctype.doctypename AS defaultdoctypename",
                "defaultdoctype.primarykeycolumn AS defaultprimarykeycolumn",
                "ellanoforms_doctypes.dbtypeid",
                "ellanoforms_controls.assembly",
                "CASE WHEN ellanoforms_formproperties.docpropertyid = 0 THEN false ELSE ellanoforms_docproperties.iscontact END AS iscontact",
                "ellanoforms_formproperties.parentformpropertyid",
                "ellanoforms_formproperties.validationmessage"
            )
            .LeftOuterJoin("ellanoforms_docproperties" , Exp.EqColumns("ellanoforms_docproperties.docpropertyid" , "ellanoforms_formproperties.docpropertyid"))
            .LeftOuterJoin("ellanoforms_datatypes" , Exp.EqColumns("ellanoforms_docproperties.datatypeid" , "ellanoforms_datatypes.datatypeid"))
            .InnerJoin("ellanoforms_forms" , Exp.EqColumns("ellanoforms_forms.formid" , "ellanoforms_formproperties.formid"))
            .InnerJoin("ellanoforms_doctypes defaultdoctype", Exp.EqColumns("ellanoforms_forms.doctypeid", "defaultdoctype.doctypeid"))
            .LeftOuterJoin("ellanoforms_doctypes" , Exp.EqColumns("ellanoforms_formproperties.doctypeid" , "ellanoforms_doctypes.doctypeid"))
            .InnerJoin("ellanoforms_controls" , Exp.EqColumns("ellanoforms_formproperties.controlid" , "ellanoforms_controls.controlid"))
            .InnerJoin("ellanoforms_sections" , Exp.EqColumns("ellanoforms_formproperties.sectionid" , "ellanoforms_sections.sectionid"))
            .LeftOuterJoin("ellanoforms_subforms" , Exp.EqColumns("ellanoforms_formproperties.formpropertyid" , "ellanoforms_subforms.formpropertyid"));
        }

        /// <summary>
        /// Sorts ascending on rowindex, lowest index first.
        /// </summary>
        public  SortList GetDefaultSort()
        {
            return new SortList ( ) { new Sort ( "rowindex" , SortOrder.Ascending ) } ;
        }

		#endregion
	}
}
