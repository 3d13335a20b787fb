/*
 * Describes one executed action item row as string-keyed properties. The table and key-column
 * names come from string-returning properties rather than mapping attributes. Besides its own key,
 * the item carries an executed action id, a rule action id, status, start and end times, and
 * counts.
 */
using System;
using System.Data.Common;
using System.Linq.Expressions;
using System.Text.Json;
using Ellano.Core;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	internal class ExecuteActionItemEntity : BaseEntity, IEntity<string>
	{
		/// <summary>
		/// Separate from ExecutedActionItemId, and nothing here copies one into the other, so code
		/// that fills one must fill the other itself.
		/// </summary>
		public string __Id { get; set; } // ExecutedActionItemId
		/// <summary>
		/// Static copy of the table name, readable without an instance; it must stay equal to the
		/// string in __TableName.
		/// </summary>
		public static string Table_Name { get { return "ellanoautomation_executedactionitems"; } }
		public string __TableName { get { return "ellanoautomation_executedactionitems"; } }
		public string __PkColumn { get { return "ExecutedActionItemId"; } }
		public string ExecutedActionItemId { get; set; }
		public string ExecutedActionId { get; set; }
		public int ExecuteStatusId { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public long RuleActionId { get; set; }
		public string ActionName { get; set; }
		public long DataCount { get; set; }
		public long FilterDataCount { get; set; }
		public string ItemResponse { get; set; }
		public string ExecutedRow { get; set; }
		public string RefGuId { get; set; }

		public bool IsTransient()
		{
			throw new NotImplementedException();
		}
	}
}
