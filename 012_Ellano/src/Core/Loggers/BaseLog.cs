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

        #endregion
    }
}
