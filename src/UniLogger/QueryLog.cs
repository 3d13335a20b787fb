/*
 * Log record for one executed query, stored in ellano_querylogs with its serialized parameters,
 * outcome status and transaction id.
 */
namespace UniLogger
{
    public class QueryLog:BaseLog,ILogObject
    {
        public QueryLog(): base()
        {
            
        }

        public  string tablename => "ellano_querylogs";
        public string query { get; set; }
        public string parameters { get; set; }
        public string message { get; set; }
        public int statusid { get; set; }
        public string status { get; set; }
        public string transactionid { get; set; }


        
    }
}
