/*
 * Describes an aborted query as a log record: its text, parameters, error message and fixed table
 * name.
 */
namespace UniLogger
{
    public class AbortedQuery : BaseLog, ILogObject
    {
        public string query { get; set; }
        public string parameters { get; set; }
        public string errormessage { get; set; }
        /// <summary>
        /// Has no setter, so every instance returns the same table name.
        /// </summary>
        public string tablename
        {
            get
            {
                return "ellano_abortedqueries";
            }
        }
    }
}
