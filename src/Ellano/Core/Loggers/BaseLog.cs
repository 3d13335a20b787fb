namespace Ellano.Core.Loggers
{
    /// <summary>
    /// Base for stored log records; severity and source are each kept both as text and as an enum
    /// value.
    /// </summary>
    public abstract class BaseLog
    {
        #region Public_Properties
        public object _id { get; set; }

        public DateTime createddate { get; set; }
        public long tenantid { get; set; }
        public Guid ellanoid { get; set; }
        public string message { get; set; }
        public string LogSeverity { get; set; }
        public Enums.LogSeverity LogSeverityId { get; set; }

        public string LogSource { get; set; }

        public Enums.LogSource LogSourceId { get; set; }

        /// <summary>
        /// Where a log kind with no table of its own (AppLog) is stored; the key is _id, which the
        /// writer fills when empty. The other kinds hide both with their own.
        /// </summary>
        public string __TableName { get; } = "ellanologs_apps";

        public string __PkColumn { get; } = "_id";

        #endregion
    }
}
