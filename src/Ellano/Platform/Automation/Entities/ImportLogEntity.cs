/*
 * Represents one import log row keyed by a string LogId, with the table and key-column names
 * returned as fixed strings instead of mapping attributes.
 */
using System;
using System.Data.Common;
using System.Linq.Expressions;
using System.Text.Json;
using Ellano.Core;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
	internal class ImportLogEntity : BaseEntity, IEntity<string>
	{
		/// <summary>
		/// Independent of LogId, since no code here copies one into the other.
		/// </summary>
		public string __Id { get; set; } // LogId
		public string __PkColumn { get { return "LogId"; } }
		public string __TableName { get { return "ellanoautomation_ImportLogs"; } }

		public string LogId { get; set; }
		public string ProcessId { get; set; }
		public int LogType { get; set; }
		public string ErrorMessage { get; set; }
		public string StackTrace { get; set; }
		public DateTime ImportDate { get; set; }

		public bool IsTransient()
		{
			throw new NotImplementedException();
		}
	}
}
