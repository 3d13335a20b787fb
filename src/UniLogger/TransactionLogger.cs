/*
 * Tracks a transaction's life in one MongoDB record per tenant. An Initiated call inserts a new
 * Transaction with its start time, calling method and settings. Every other TransType goes to
 * UpdateAsync, which finds the record by transactionid and sets its end time, status and disposing
 * caller. The update only changes something if an Initiated call inserted the record first, since
 * FindOneAndUpdate without upsert leaves no match untouched.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MongoDB.Driver;

namespace UniLogger
{
    public class TransactionLogger
    {
        public static async Task LogAsync(string transactionid,TransType transType, System.Diagnostics.StackTrace stacktrace,  long tenantid, IDictionary<string, object> settings = null)
        {
            if (transType == TransType.Initiated)
            {
                DbHelper helper = new DbHelper(tenantid);
                // Frame 1 of the passed trace gives the caller, stored as the declaring type's
                // full name and the method name joined by " - ".
                var filename = stacktrace.GetFrame(1).GetMethod().DeclaringType.FullName;
                var methodname = stacktrace.GetFrame(1).GetMethod().Name;
                var stackeframe = filename + " - " + methodname;
                Transaction transactionObj = new Transaction { transactionid = transactionid };
                transactionObj.initiateddate = DateTime.UtcNow;
                transactionObj.status = transType.ToString();
                transactionObj.initstacktrace = stackeframe;
                transactionObj.tenantid = tenantid;
                transactionObj.settings = settings;
                await helper.SaveAsync(transactionObj);
            }
            else
            {
                 // Settings are written only on insert, and updates leave them as first stored.
                 await UpdateAsync(transactionid, transType, stacktrace, tenantid);
                
            }
        }
        private static async Task UpdateAsync(string transactionid,TransType transType, System.Diagnostics.StackTrace stacktrace, long tenantid)
        {
            DbHelper helper = new DbHelper(tenantid);
            var filename = stacktrace.GetFrame(1).GetMethod().DeclaringType.FullName;
            var methodname = stacktrace.GetFrame(1).GetMethod().Name;
            var stackeframe = filename+" - "+methodname;
            // When frame 1 is a method named CommitTransaction, the frame above it is recorded
            // instead, so the log shows who invoked the commit.
            if (methodname == "CommitTransaction")
            {
                 filename = stacktrace.GetFrame(2).GetMethod().DeclaringType.FullName;
                 methodname = stacktrace.GetFrame(2).GetMethod().Name;
                 stackeframe = filename + " - " + methodname;
            }
            // Without a registered database there is no collection, and, as on insert, nothing is
            // stored.
            var collection = helper.GetCollection<Transaction>();
            if (collection != null)
                await collection.FindOneAndUpdateAsync(
                Builders<Transaction>.Filter.Eq("transactionid", transactionid),
                Builders<Transaction>.Update
                .Set(x=>x.disposeddate, DateTime.UtcNow)
                .Set(x=>x.status,transType.ToString())
                .Set(x=>x.disposestacktrace, stackeframe)); 
        }
        
    }
}
