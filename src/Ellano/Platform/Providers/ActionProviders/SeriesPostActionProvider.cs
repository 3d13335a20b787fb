/*
 * After a series is posted, this provider takes the app key id from the series document parameters
 * and finds the matching installed app row. It then writes that row's installed app id onto the
 * series records that share the app key. The lookup result feeds the update, so the select must
 * finish before the update runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Data.Sql;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Expressions = Ellano.Data.Expressions;
using Ellano.Platform.Managers;
using DataTable = System.Data.DataTable;


namespace Ellano.Platform.Providers.ActionProviders
{
    public class SeriesPostActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        #region "Implementation"

        public string ControllerClass => this.GetType().AssemblyQualifiedName;
        public string FormActionName => "Series Post";
        public string Description => "SeriesPostActionProvider";
        public Keys.UniqueKey UniqueId => Actions.Series;
        public int ActionType => 2;
        public List<Keys.UniqueKey> AppliedApps => new();

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(Data.ActionRequest request, object IdValue, ExpandoObject obj, List<DocParameter> docParametersList, long defaultPKValue)
        {
            return null;
        }

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(Data.ActionRequest request, FormActionProviderObject providerObject)
        {
            var srequest = SelectRequest.FromRequest(request);
            var dictObj = providerObject.RequestObject;
            var docParametersList = providerObject.DocParametersList;

            // Takes the first parameter set whose doc type is "ellano_series" and reads its
            // Parameters as a dictionary keyed by "appkeyid".
            var seriesInfo = docParametersList.Find(x => x.DocType == "ellano_series");
            long appkeyId = Convert.ToInt64(((IDictionary<string, object>)seriesInfo.Parameters)["appkeyid"]);

            var selectQry = new Select().From("ellano_installedapps").AllColumns().Where(Expressions.Exp.Eq("appkeyid", appkeyId));
            DataTable dt = await GetDataTableAsync(srequest, selectQry, selectQry.GetParameters(SqlDialect.Default()));

            // If no installed app matches, this 0 is kept and written into installedappId by the
            // update below.
            long installedAppId = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first returned row is used, and its value is converted through its
                // string form.
                installedAppId = Convert.ToInt64(dt.Rows[0]["installedappid"].ToString());
            }

            // The update applies to every series row with this appkeyid, not just the posted one.
            var sql = new Update("ellano_series").Value("installedappId", installedAppId).Where(Expressions.Exp.Eq("appkeyid", appkeyId));
            await Managers.BaseManager._repository.ExecuteAsync(request, sql);
            // The payload is the request object only when it is a FormActionResponse; otherwise
            // the `as` cast makes it null.
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Success", (object)dictObj as FormActionResponse);
        }
        #endregion
    }
}
