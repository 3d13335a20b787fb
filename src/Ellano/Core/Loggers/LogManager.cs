/*
 * Routes log calls through one lazily created instance: Initialize stores a formatter, writers and
 * filters, and each Log call builds a LogEntry stamped with UTC time, checks it against the
 * filters, formats it once, and gives each writer its own AppLog carrying that text. Initialize
 * must run before Log, because the formatter and both lists stay null until then.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ellano.Core.Loggers
{
    using Enums;

    public class LogManager
    {
        #region Private variables

        private static LogManager _instance;
        private List<ILogWriter> _logWriters;
        private List<ILogFilter> _logFilters;
        private ILogFormatter _logFormatter;

        #endregion

        #region .ctor

        private LogManager() { }

        #endregion

        #region Public members

        public static LogManager Instance => _instance ??= new LogManager();

        public void Initialize(ILogFormatter logFormatter, List<ILogWriter> logWriters, List<ILogFilter> logFilters)
        {
            _logFormatter = logFormatter;
            _logWriters = logWriters;
            _logFilters = logFilters;
        }

        public void Log(long tenantId, LogSeverity severity, string message, string refid, LogSource source)
        {
            var logEntry = new LogEntry(tenantId, DateTime.UtcNow, severity, message, refid, source);

            // All returns true on an empty list, so with no filters every entry is written; a
            // single false filter drops the entry for all writers.
            if (_logFilters.All(filter => filter.Filter(logEntry)))
            {
                var formattedMessage = _logFormatter.Format(logEntry);

                foreach (var writer in _logWriters)
                {
                    var log = new AppLog()
                    {
                        tenantid = tenantId,
                        createddate = logEntry.Timestamp,
                        message = formattedMessage,
                        LogSeverityId = severity,
                        LogSeverity = severity.ToString(),
                        LogSourceId = source,
                        LogSource = source.ToString()
                    };
                    // Writers run one after another, each waited on synchronously before the next
                    // starts.
                    writer.WriteAsync(log).GetAwaiter().GetResult();
                }
            }
        }

        #endregion
    }
}
