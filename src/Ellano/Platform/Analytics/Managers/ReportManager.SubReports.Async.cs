/*
 * Reads and writes sub-report links, the rows that tie a report to its child reports. Each id
 * lookup ANDs one equality condition onto the filter the SelectRequest already holds and stores
 * the result back before querying. Because of this, a request reused across calls carries every
 * condition added so far. SaveSubReportsAsync is the main write path. Inside a transaction it
 * first deletes the stored sub-reports of the report that the incoming list no longer contains,
 * then updates or inserts each incoming item, resolving an alias name to a report column id.
 * Commit and rollback are issued only when the transaction was begun here, so an outer transaction
 * is left to its owner.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using SubReport = Ellano.Platform.Analytics.Infos.SubReport;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager
    {
        private async Task<SelectResponse<List<SubReport>>> GetSubReportsAsync(SelectRequest request, long ReportId)
        {
            // The new condition is added to the request's existing filter rather than replacing
            // it; the other single-id lookups below follow the same pattern.
            Exp exp = request.Filter();

            exp &= Exp.Eq(SubReport.Property.ReportId.ToString(), ReportId);
            request.Filter(exp);

            return await GetListAsync<SubReport>(request);
        }
        /// <summary>
        /// Returns one sub-report by id. SaveSubReportsAsync uses this result to decide between
        /// updating and inserting.
        /// </summary>
        private async Task<SelectResponse<SubReport>> GetSubReportAsync(SelectRequest request, long SubReportId)
        {
            Exp exp = request.Filter();

            exp &= Exp.Eq(SubReport.Property.SubReportId.ToString(), SubReportId);
            request.Filter(exp);

            return await GetSingleAsync<SubReport>(request);
        }

        /// <summary>
        /// Uses the request's filter as it stands, with no condition added here.
        /// </summary>
        private async Task<SelectResponse<List<SubReport>>> GetSubReportsAsync(SelectRequest request)
        {
            return await GetListAsync<SubReport>(request);
        }
        
        /// <summary>
        /// Finds the links whose ChildReportId equals the given id, that is, the links that point
        /// at that report as their child.
        /// </summary>
        private async Task<SelectResponse<List<SubReport>>> GetReportsByChildReportIdAsync(SelectRequest request, long childReportId)
        {
            Exp exp = request.Filter();

            exp &= Exp.Eq(SubReport.Property.ChildReportId.ToString(), childReportId);
            request.Filter(exp);

            return await GetListAsync<SubReport>(request);
        }

        /// <summary>
        /// Loads the report's columns and converts them with GetReportColumns into the
        /// request-model type. A null or empty list yields an Error response with no Result rather
        /// than an empty success.
        /// </summary>
        private async Task<SelectResponse<List<Requests.ReportColumn>>> GetSubReportColumnsAsync(SelectRequest srequest, long ReportId)
        {
            List<Requests.ReportColumn> rptCols = new List<Requests.ReportColumn>();
            SelectResponse<List<Infos.ReportColumn>> columns = await GetReportColumnsAsync(srequest, ReportId);

            if (columns.Result != null && columns.Result.Count > 0)
            {
                rptCols = GetReportColumns(columns.Result);
            }
            else
            {
                return new SelectResponse<List<Requests.ReportColumn>>
                {
                    Message = "SubReport Columns Not Found",
                    Status = ResponseStatus.Error
                };
            }

            return new SelectResponse<List<Requests.ReportColumn>>
            {
                Result = rptCols,
                Status = ResponseStatus.Success
            };
        }

        private async Task<ActionResponse<List<SubReport>>> SaveSubReportsAsync(ActionRequest request, long ReportId, List<Requests.SubReport> obj)
        {
            List<SubReport> info = new List<SubReport>();
            SelectRequest srequest;
            srequest = SelectRequest.FromRequest(request);
            SubReportEntity sbEntity;
            // StartedLocal tells whether this call opened the transaction. Every commit and
            // rollback below checks it, so a caller's surrounding transaction is not ended here.
            using (RequestTransaction requestSubReport = await request.BeginTransactionAsync())
            {
                // A null or empty list skips deletion entirely and reaches the final lines, which
                // commit and return an error response while leaving existing sub-reports
                // untouched.
                if (obj != null && obj.Count > 0)
                {
                    // Deletion runs before the saves and inside the same transaction, so a
                    // rollback below also undoes the deletions when the transaction is local.
                    await DeleteSubreportsAsync(request, ReportId, obj);
                    for (int i = 0; i < obj.Count; i++)
                    {
                        Requests.SubReport sbmodel = obj[i];
                        SelectResponse<SubReport> subreportinfo = await GetSubReportAsync(srequest, sbmodel.SubReportId);
                        if (subreportinfo.Result != null)
                        {
                            sbmodel.SubReportId = subreportinfo.Result.SubReportId;
                            // The entity is loaded through a new SelectRequest bound to
                            // request.Transaction, so the read runs inside the open transaction.
                            sbEntity = await _repository.GetAsync<SubReportEntity>(new SelectRequest(request.Transaction) { Identity = request.Identity }, sbmodel.SubReportId);
                        }
                        else
                        {
                            // When no stored row has this id, the item is inserted as a new
                            // entity.
                            sbEntity = new SubReportEntity { __IsNewEntity = true };
                        }
                        // ReportColumnId stays 0 when no AliasName is given, and also when the
                        // lookup returns no result with a status other than Success or Error.
                        long ReportColumnId = 0;
                        if (!string.IsNullOrEmpty(sbmodel.AliasName))
                        {
                            SelectResponse<Infos.ReportColumn> colInfo = await GetReportColumnByAliasNameAsync(srequest, ReportId, sbmodel.AliasName);
                            if (colInfo.Result != null)
                            {
                                ReportColumnId = colInfo.Result.ReportColumnId;
                            }
                            else if (colInfo.Result == null && colInfo.Status == ResponseStatus.Success)
                            {
                                // A lookup that succeeded but found nothing is reported with code
                                // 417. A failed lookup passes its own code and message through. In
                                // both cases the whole save stops.
                                if (requestSubReport.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<List<SubReport>>.CreateErrorResponse("417", "Report column not found with given alias name");
                            }
                            else if (colInfo.Status == ResponseStatus.Error)
                            {
                                if (requestSubReport.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<List<SubReport>>.CreateErrorResponse(colInfo.Code, colInfo.Message);
                            }
                        }

                    // __Id is copied from the incoming item; for a found row it was set from the
                    // stored SubReportId above.
                    sbEntity.__Id = sbmodel.SubReportId;
                    sbEntity.ReportId = ReportId;
                    sbEntity.Filters = sbmodel.Filters;
                    sbEntity.ChildReportId = sbmodel.ChildReportId;
                    sbEntity.ParameterName = sbmodel.ParameterName;
                    sbEntity.Operator = sbmodel.Operator;
                    sbEntity.ParameterValue = sbmodel.ParameterValue;
                    sbEntity.LinkSubReport = sbmodel.LinkSubReport;
                    sbEntity.remoteid = sbmodel.RemoteId;
                    sbEntity.SubReportTypeId = sbmodel.SubReportTypeId;
                    sbEntity.RowClick = sbmodel.RowClick;
                    sbEntity.ReportColumnId = ReportColumnId;
                    sbEntity.PrimaryKeyColumn = sbmodel.PrimaryKeyColumn;
                    sbEntity.InstalledAppId = sbmodel.InstalledAppId;
                    sbEntity.Inline = sbmodel.Inline;
                    sbEntity.IsMultipleInstalledApps = sbmodel.IsMultipleInstalledApps;
                    // Each saved id is collected for the response. The first failed save rolls
                    // back when the transaction is local and returns 417 with a generic message,
                    // and ids gathered so far are not returned.
                    ActionResponse<SubReportEntity> _SubReportresult = await _repository.SaveAsync(request, sbEntity);
                    if (_SubReportresult.Status == ResponseStatus.Success)
                    {
                        info.Add(new SubReport { SubReportId = _SubReportresult.Result.__Id });
                    }
                    else
                    {
                        if (requestSubReport.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<List<SubReport>>.CreateErrorResponse("417", "Failed");
                    }
                }
                if (requestSubReport.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse<List<SubReport>>.CreateSuccessResponse("Sub Report Saved Succesfully", info);
            }
            if (requestSubReport.StartedLocal) await request.CommitTransactionAsync();
            return ActionResponse<List<SubReport>>.CreateErrorResponse("No Data Found", "");
        }
        }


        /// <summary>
        /// Deletes the report's stored sub-reports whose ids do not appear in subRptObj, and keeps
        /// those that do.
        /// </summary>
        private async Task<ActionResponse<string>> DeleteSubreportsAsync(ActionRequest request, long ReportId, List<Requests.SubReport> subRptObj)
        {
            SelectRequest srequest;
            srequest = SelectRequest.FromRequest(request);
            SelectResponse<List<SubReport>> subReportResponse = await GetSubReportsAsync(srequest, ReportId);
            // Returns success whether or not anything was deleted; when the report has no
            // sub-reports, the second message is returned.
            if (subReportResponse.Result != null && subReportResponse.Result.Count > 0 && subReportResponse.Status == ResponseStatus.Success)
            {
                // The list is read again and then trimmed in place. Entries with SubReportId 0 are
                // skipped when deleting.
                SelectResponse<List<SubReport>> subRptResponse = await GetSubReportsAsync(srequest, ReportId);
                if (subRptResponse.Status == ResponseStatus.Success)
                {
                    List<SubReport> delList = subRptResponse.Result;
                    // Example: with stored ids 5, 6 and 7 and incoming ids 6 and 0, id 6 is
                    // removed from the list and 5 and 7 are deleted. The incoming 0 matches
                    // nothing.
                    for (int s = 0; s < subRptObj.Count; s++)
                    {
                        SubReport curntRp = delList.Find(x => x.SubReportId == subRptObj[s].SubReportId);
                        if (curntRp != null)
                            delList.Remove(curntRp);
                    }
                    if (delList.Count > 0)
                    {
                        for (int dl = 0; dl < delList.Count; dl++)
                        {
                            if (delList[dl].SubReportId != 0)
                            {
                                await _repository.DeleteAsync<SubReportEntity>(request, delList[dl].SubReportId);
                            }
                        }
                    }
                }
                return ActionResponse<string>.CreateSuccessResponse("Existing subreports deleted sucessfully","");
            }
            return ActionResponse<string>.CreateSuccessResponse("No sub reports to delete", "");
        }
        /// <summary>
        /// Deletes one sub-report by id inside a transaction, committing only when the transaction
        /// was begun here, and returns a Deleted success with a null Result.
        /// </summary>
        private async Task<ActionResponse<SubReport>> DeleteSubReportAsync(ActionRequest request, long Id)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                await _repository.DeleteAsync<SubReportEntity>(request, Id);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                return ActionResponse<SubReport>.CreateSuccessResponse("Deleted", null);
            }
        }

  
    }
}
