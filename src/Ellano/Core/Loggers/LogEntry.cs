/*
 * Carries one log event to the filters and formatter. Every value except LogInfo is fixed by the
 * constructor; LogInfo stays null until a caller assigns it.
 */
using System.Collections.Generic;

namespace Ellano.Core.Loggers
{
    using Enums;

    public class LogEntry
    {
        #region Public_Properties

        public long TenantId { get; }
        public DateTime Timestamp { get; }
        public LogSeverity Severity { get; }
        public string Message { get; }
        public Dictionary<string, string> LogInfo { get; set; }
        public string RefId { get; }
        public LogSource Source { get; }

        #endregion

        #region .ctor

        /// <summary>
        /// The timestamp is kept as given; LogManager passes the current UTC time.
        /// </summary>
        public LogEntry(long tenantId, DateTime timestamp, LogSeverity severity, string message,string refid,LogSource source)
        {
            TenantId = tenantId;
            Timestamp = timestamp;
            Severity = severity;
            Message = message;
            RefId = refid;
            Source = source;
        }

        #endregion
    }
}
