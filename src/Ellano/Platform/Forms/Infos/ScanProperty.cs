/*
 * Holds the settings of a scan step attached to a form property: length limits, script location, a
 * report with filter and sum columns, template and display text, and an action provider. GetQuery
 * loads them from the scan-property table and adds the report's name, plus the action provider's
 * controller class and action name, through outer joins. Rows sort by form property id.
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
    [Serializable]
	public class ScanProperty : BaseInfo, IInfo
	{
		#region Properties 
		
		public long ScanPropertyId { get; set; }
		public string SettingMethod { get; set; }
		public long DocPropertyId { get; set; }
		public long FormPropertyId { get; set; }
		public long MinLength { get; set; }
		public long MaxLength { get; set; }
		public string JsUrl { get; set; }
		public long ReportId { get; set; }
		public string FilterColumn { get; set; }
		public string TemplateText { get; set; }
		public string ReportName { get; set; }
		public string SumColumn { get; set; }				
		public bool EnableCount { get; set; }
		public string DisplayText { get; set; }
		public long ActionProviderId { get; set; }
		/// <summary>
		/// Filled from the action provider's controllerclass column, aliased assembly so the name
		/// matches; null when no provider matches.
		/// </summary>
		public string Assembly { get; set; }
		public string ActionName { get; set; }

		#endregion

        public enum Property
        {
            ScanPropertyId = 0 ,
            DocPropertyId = 1,
            FormPropertyId = 2
        }

		#region ITable Interface
		
		public string __TableName { get { return "vw_ellanoforms_scanpropertyinfo"; } }

        public override Select GetQuery()
        {
            // Both joins are outer, so a scan property with no report or no action provider is
            // still returned, with reportname, assembly, uniqueid and actionname null; the
            // provider's uniqueid is selected though no property here carries it.
            return new Select("ellanoforms_scanproperties")
             .Columns(
                "ellanoforms_scanproperties.scanpropertyid",
                "ellanoforms_scanproperties.settingmethod",
                "ellanoforms_scanproperties.formpropertyid",
               "ellanoforms_scanproperties.minlength",
                "ellanoforms_scanproperties.maxlength",
                "ellanoforms_scanproperties.filtercolumn",
                "ellanoforms_scanproperties.templatetext",
                "ellanoforms_scanproperties.reportid",
                "ellanoanalytics_reports.reportname",
                "ellanoforms_scanproperties.jsurl",
                "ellanoforms_scanproperties.sumcolumn",
                "ellanoforms_scanproperties.enablecount",
                "ellanoforms_scanproperties.displaytext",
                "ellano_actionproviders.controllerclass AS assembly" ,
                "ellano_actionproviders.uniqueid",
                "ellanoforms_scanproperties.actionproviderid", 
                "ellano_actionproviders.actionname"
            )
            .LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellanoforms_scanproperties.reportid" , "ellanoanalytics_reports.reportid"))
            .LeftOuterJoin("ellano_actionproviders", Exp.EqColumns("ellanoforms_scanproperties.actionproviderid" , "ellano_actionproviders.actionproviderid"))
			
            ;
        }

        public  SortList GetDefaultSort()
        {
            return new SortList ( ) { new Sort ("formpropertyid" , SortOrder.Ascending ) } ;
        }

		#endregion
	}

}
