/*
 * Transaction is the record kept per transaction id in ellano_transactions. It is inserted when
 * the transaction starts and later updated with its end state.
 */
using System;

namespace UniLogger
{
    public class Transaction : BaseLog,ILogObject
    {
        public Transaction(): base()
        {
            
        }
        public  string tablename => "ellano_transactions";

        public string transactionid { get; set; }
        public string status { get; set; }
        public DateTime initiateddate { get; set; }
        public DateTime disposeddate { get; set; }
        public string error { get; set; }
        public string initstacktrace { get; set; }
        public string disposestacktrace { get; set; }
        public object settings { get; set; }
        
    }

    /// <summary>
    /// The member names are stored as status text, so Committed is written as "Committed".
    /// </summary>
    public enum TransType
    {
        Initiated=1,
        Committed=2,
        RollBacked=3
    }
}
