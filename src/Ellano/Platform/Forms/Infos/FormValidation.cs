/*
 * Describes a validation rule that may cover several forms and builds the query that loads it. The
 * rule stores its forms as one pipe-separated string, and the query expands that string so each
 * row pairs the rule with a single form id. The query also turns the execution type number into a
 * name and pulls in the linked report's name.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using System.Collections.Generic;
using Ellano.Platform.Forms.Enums;

namespace Ellano.Platform.Forms.Infos
{
	public class FormValidation : BaseInfo, IInfo
	{
		#region Properties 
		
		public long FormValidationId { get; set; }
		public string FormValidationName { get; set; }
		/// <summary>
		/// The pipe-separated form ids as stored; FormId holds the single id split out of it for
		/// the current row.
		/// </summary>
		public string FormIds { get; set; }
		public long FormId { get; set; }
		public long FormPropertyId {get;set;}
		public string FormPropertyName {get;set;}
		public int ExecutionTypeId { get; set; }
		public int FormTypeId { get; set; }
		public int ValidationTypeId { get; set; }
		public long ReportId { get; set; }
		public string ReportName { get; set; }
		public string StaticFilter { get; set; }
		public string SystemName {get;set;}
		public long MethodProviderId {get;set;}
		public string MethodName {get;set;}
		public string Parameters {get;set;}
		public string ErrorMessage {get;set;}
		public List<ValidationSetting> ValidationSettings {get;set;}

		#endregion

        public enum Property
        {
            FormValidationId = 0,
            ExecutionTypeId = 1,
            StaticFilter = 2,
            ReportId = 3,
            ReportColumnId = 4,
            DocPropertyId = 5,
            FormId = 6
        }

		#region ITable Interface
		
		public string __TableName { get { return "vw_ellanoforms_formvalidationsinfo"; } }

        public override Select GetQuery()
        {
            
            // unnest over string_to_array gives one row per listed id, so formids '12|40' yields
            // two rows with formid 12 and 40 and otherwise equal columns. A null list yields no
            // row, and a piece that is not a number makes the bigint cast fail. executiontypeid 1,
            // 2 and 3 map to Method, Report and Form, anything else to null. Rules without a
            // report keep a null reportname through the outer join.
            return new Select("ellanoforms_formvalidations formvalidation")
            .Columns("formvalidation.formvalidationid", "formvalidation.formvalidationname", "formvalidation.formids", 
            "cast(unnest(string_to_array(formvalidation.formids, '|')) as bigint) as formid", "formvalidation.errormessage",
            "formvalidation.formtypeid", "formvalidation.validationtypeid", "formvalidation.executiontypeid", 
            "formvalidation.reportid", "ellanoanalytics_reports.reportname", "formvalidation.staticfilter",
            "formvalidation.systemname", "formvalidation.methodname" , "formvalidation.methodproviderid" ,
            "formvalidation.parameters",  "formvalidation.versionguid" , "CASE WHEN formvalidation.executiontypeid = 1 THEN 'Method'::text WHEN formvalidation.executiontypeid = 2 THEN 'Report'::text WHEN formvalidation.executiontypeid = 3 THEN 'Form'::text ELSE NULL::text END AS executiontypename")
            .LeftOuterJoin("ellanoanalytics_reports", Exp.EqColumns("ellanoanalytics_reports.reportid", "formvalidation.reportid"));
        }

        public  SortList GetDefaultSort()
        {
            return new SortList ( ) { new Sort ( "FormValidationId" , Ellano.Data.Enums.SortOrder.Ascending ) } ;
        }

		#endregion
	}
}
