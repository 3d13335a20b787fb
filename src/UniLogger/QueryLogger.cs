/*
 * Records a query outcome for a tenant. The two public entry points differ only in the status id
 * they pass. _LogAsync builds a QueryLog and saves it through a new DbHelper for that tenant.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace UniLogger
{
    public class QueryLogger
    {
        public static async Task SuccessLogAsync(string query, object parameters,  long tenantid,string transactionid,string message)
        {
            await _LogAsync(query, parameters, tenantid, transactionid,  message,1);
        }

        public static async Task FailedLogAsync(string query, object parameters, long tenantid, string transactionid, string message)
        {
            await _LogAsync(query, parameters, tenantid, transactionid, message, 2);
        }
        private static async Task _LogAsync(string query, object parameters,long tenantid, string transactionid, string message,int statusid)
        {
            DbHelper helper = new DbHelper(tenantid);
            // Status id 1 maps to "success" and any other value, here 2, to "failed". Null
            // parameters are stored as an empty string and all others as JSON text.
            QueryLog obj = new QueryLog
            {
                query = query,
                parameters = parameters==null?"":JsonSerializer.Serialize(parameters),
                message=message,
                statusid = statusid,
                transactionid=transactionid,
                status = statusid==1?"success":"failed"
            };
            obj.tenantid = tenantid;
            await helper.SaveAsync(obj);
        }
    }
}
