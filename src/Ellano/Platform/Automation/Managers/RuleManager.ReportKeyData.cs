/*
 * Builds a SQL text from the fields of a dynamic object, runs it, and returns the first matching
 * row. It returns null when no rows match or when the query fails, in which case the query text is
 * written to the error log instead of throwing.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {       
        public async Task<DataRow?> GetReportKeyDataAsync(SelectRequest srequest, dynamic expobj)
        {
            DataRow? datarow = null;
            // The query runs under a new request that carries only the caller's identity.
            var selectrequest = new SelectRequest(null) { Identity = srequest.Identity };
            var arequest = ActionRequest.FromRequest(srequest);

            string query = "";
            try
            {
                query = "select * from " + expobj.DoctypeName + " as doc";
                if (!string.IsNullOrEmpty(expobj.ReportQuery))
                {
                    // With a report query, only document rows that have a matching z row are kept;
                    // for example, a ReportColumn of id and a DocProperty of refid give z.id =
                    // doc.refid.
                    query += " inner join (" + expobj.ReportQuery + ")z on z." + expobj.ReportColumn + " = doc."+ expobj.DocProperty;
                }
                // Each single quote is doubled so that the value stays inside the quoted literal;
                // for example, a'b becomes a''b.
                string? versionguid = Convert.ToString((object)expobj.Versionguid)?.Replace("'", "''");
                query += " where doc.versionguid='" + versionguid + "'";

                var select = new Select().AllColumns().FromQuery(query);
                var data = await GetDataTableAsync(selectrequest, select);
                if (data != null && data.Rows.Count > 0)
                {
                    datarow = data.Rows[0];
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                if (ex.InnerException != null)
                {
                    // The inner message is appended only when it differs, so that the same text is
                    // not logged twice.
                    if (ex.Message != ex.InnerException.Message)
                        msg += " | " + ex.InnerException.Message;
                }
                await SaveErrorLogAsync(arequest, string.Empty, "Failed to replace tokens:{Query:" + query + ", ErrorMessage:" + msg + "}", ex.StackTrace.ToString(), "", 0);
                return null;
            }
            return datarow;           
        }      
    }
}
