/*
 * Holds one configured value of a control property for a placed form property and builds the query
 * that loads it with context. GetQuery starts from the settings table and takes the property name
 * and control id from the control property. It takes the form property, document property and form
 * ids from the form property, and the control's unique id from the control. Rows sort by last
 * update, oldest first.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
	public class PropertySetting : BaseInfo, IInfo
	{
		#region Properties 
		
		public long PropertySettingId { get; set; }
		public long FormPropertyId { get; set; }
		/// <summary>
		/// Read from the joined form property row rather than from the setting itself; FormId comes
		/// from there too.
		/// </summary>
		public long DocPropertyId { get; set; }
		public long ControlPropertyId { get; set; }
		public long FormId { get; set; }
		public string PropertyName {get;set;}
		public string Value { get; set; }
		public long ControlId { get; set; }
		public string ControlUniqueId { get; set; }

		#endregion

        public enum Property
        {
            PropertySettingId = 0,
            FormPropertyId = 1,
            ControlPropertyId = 2,
            Value = 3,
            DocPropertyId = 4,
            FormId = 5,
            PropertyName = 6
        }

		#region ITable Interface
		
		public string __TableName { get { return "vw_ellanoforms_propertysettinginfo"; } }

		public override Select GetQuery()
        {
			// The joins to control properties and form properties are inner, so a setting whose
			// control property or form property is gone is not returned; the control join is
			// outer, leaving controluniqueid null when no control matches.
			return new Select ( "ellanoforms_propertysettings" )
            .Columns(
                "ellanoforms_propertysettings.lastupdateddate" ,
                "ellanoforms_propertysettings.propertysettingid" , 
                "ellanoforms_controlproperties.propertyname" , 
                "ellanoforms_propertysettings.value" , 
                "ellanoforms_propertysettings.tenantid" , 
                "ellanoforms_propertysettings.controlpropertyid" , 
                "ellanoforms_formproperties.formpropertyid" , 
                "ellanoforms_formproperties.docpropertyid" , 
                "ellanoforms_formproperties.formid" , 
                "ellanoforms_controlproperties.controlid",
                "ellanoforms_controls.controluniqueid"
                
            )
            .InnerJoin("ellanoforms_controlproperties" , Exp.EqColumns("ellanoforms_propertysettings.controlpropertyid" , "ellanoforms_controlproperties.controlpropertyid"))
            .InnerJoin("ellanoforms_formproperties" , Exp.EqColumns("ellanoforms_propertysettings.formpropertyid" , "ellanoforms_formproperties.formpropertyid"))
            .LeftOuterJoin("ellanoforms_controls" , Exp.EqColumns("ellanoforms_controlproperties.controlid" ,"ellanoforms_controls.controlid"))
            ;
        }

        public  SortList GetDefaultSort()
        {
            // lastupdateddate is in the select list though the class has no property for it;
            // ascending order puts the earliest-updated setting first.
            return new SortList ( ) { new Sort ( "lastupdateddate" , SortOrder.Ascending ) } ;
        }

		#endregion
	}
}
