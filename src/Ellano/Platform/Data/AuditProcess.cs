/*
 * AuditProcess holds one audit record: the entity before and after a change, its table,
 * transaction, sync and log status codes, and the caller's identity. AuditPool collects these
 * records per transaction id. Add appends one record or a whole list, Fetch returns what is stored
 * for an id, and Remove drops that id's records. Every pool operation takes the same lock.
 */
using System;
using System.Collections.Generic;

namespace Ellano.Platform.Data
{ 
    /// <summary>
    /// Static, process-wide store of audit entries keyed by transaction id. A plain Dictionary guarded
    /// by a lock is used, and an entry stays until Remove is called.
    /// </summary>
    public class AuditPool
    {
        /// <summary>
        /// Each list is created by the first Add for its id, and later Adds append to it.
        /// </summary>
        private static IDictionary<string,List<AuditProcess>> _auditPool=new Dictionary<string, List<AuditProcess>>();
        private static readonly object _auditLock = new object();

        public static void Add(string transactionid, AuditProcess obj)
        {
            lock (_auditLock)
            {
                if (_auditPool.ContainsKey(transactionid))
                {
                    // Duplicates are not checked, so adding the same object twice stores it twice.
                    _auditPool[transactionid].Add(obj);
                }
                else
                {
                    _auditPool.Add(transactionid, new List<AuditProcess>(){obj});
                }
            }
        }

        public static void Add(string transactionid,List<AuditProcess> obj)
        {
            lock (_auditLock)
            {
                if (_auditPool.ContainsKey(transactionid))
                {
                    _auditPool[transactionid].AddRange(obj);
                }
                else
                {
                    // The incoming list is copied into a new list, so later changes to the
                    // caller's list do not reach the pool.
                    _auditPool.Add(transactionid, new List<AuditProcess>(obj));
                }
            }
        }

        /// <summary>
        /// Remove Audit pool Object
        /// </summary>
        /// <param name="transactionid">Transaction Id</param>
        public static void Remove(string transactionid)
        {
            lock (_auditLock)
            {
                // Removing an id that is not stored does nothing.
                if (_auditPool.ContainsKey(transactionid))
                {
                    _auditPool.Remove(transactionid);
                }
            }
        }

        /// <summary>
        /// Fetch Audit Object from  Audit pool
        /// </summary>
        /// <param name="transactionid">Transaction Id</param>
        public static IList<AuditProcess> Fetch(string transactionid)
        {
            lock (_auditLock)
            {
                if (_auditPool.ContainsKey(transactionid))
                {
                    // Returns the stored list itself, not a copy, so changes made through it
                    // affect the pool.
                    return _auditPool[transactionid];
                }
                // An unknown id yields null rather than an empty list.
                return null;
            }
        }
    }
    /// <summary>
    /// In Repository.SaveAsync, OldEntity gets the row's JSON read before an update (empty for
    /// inserts), and NewEntity gets the saved column dictionary as JSON.
    /// </summary>
    public class AuditProcess
    {   
        public string OldEntity { get; set; }
        public string NewEntity { get; set; }
        public Guid TransactionId { get; set; }
        public int AuditStatusId { get; set; }
        public string AuditStatusName { get; set; }
        public string ObjTypename { get; set; }
        /// <summary>
        /// SaveAsync stores the caller's AppIdentity here, serialized to JSON.
        /// </summary>
        public string AuthToken { get; set; }
        public string Remarks { get; set; }
        public long RefId { get; set; }
        public string RefGuId { get; set; }
        public string TableName { get; set; }
        public bool DisableRuleAction { get; set; }
        public long InstalledAppId { get; set; }
        public int SyncStatusId { get; set; }
        public int LogStatusId { get; set; }
        public string SyncErrorLog { get; set; }
        public bool IsSyncedData {get;set;}        
    }    
}
