/*
 * Serves the walkthrough elements a user has not yet trained on, and records a user's training on
 * a walkthrough. The read path builds a SQL query, runs it through GetDataTableAsync, converts the
 * table with JsonHelper and serializes that into the response's Result string. The save path maps
 * the request onto a training entity and saves it through _repository inside a request
 * transaction.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;

using System.Threading.Tasks;

namespace Ellano.Platform.Themes.Managers
{
	public class WalkThroughManager : BaseManager, IWalkThroughManager
	{
		[SelectMethod(ApiName = "get walkthrough elements", AppName = "platform", Description = "get walkthrough elements list", 
			UniqueName = "ellano_walkthrough_getelements_by_user", MethodName = "getwalkthroughelement", ModuleName = "themes", PackageName = "ellano", ParamName1 = "loginid")]
		public async Task<SelectResponse> GetWalkThroughElementAsync(SelectRequest srequest, long LoginId)
		{
			// Leaves out any walkthrough that has a training row created by this login and at
			// least one element row, because of the join. Every returned row carries istraining as
			// the literal string 'false'.
			String query = $"select title, walkthroughid, description, element, position, 'false' as istraining from ellano_walkthrough_elements where walkthroughid not in (select wt.walkthroughid " +
					$"from ellano_walkthrough_training wt join ellano_walkthrough_elements we on we.walkthroughid = wt.walkthroughid where wt.createdby = {LoginId})";
			var selectSQL = new Select().FromQuery(query);
			DataTable dt = await GetDataTableAsync(srequest, selectSQL);
			var tabledata = JsonHelper.ToJson(dt);
			// The JsonHelper output is serialized once more, so Result holds the JSON text that
			// JsonSerializer produces.
			string json = JsonSerializer.Serialize(tabledata);
			var i = new SelectResponse();
			i.Result = json;
			return i;
		}

		[ActionMethod(ApiName = "SaveWalkThrough", AppName = "platform", Description = "Save Walk Through istrained", UniqueName = "ellano_walkthrough_saveWalkthroughelemnts", MethodName = "savewalkthrough", ModuleName = "themes", PackageName = "ellano")]
		public async Task<ActionResponse> SaveWalkThroughAsync(ActionRequest request, Requests.WalkThroughTraining obj)
		{
			// Only WalkthroughId and an existing row's id are copied onto the entity. Any other
			// column keeps the entity's default or whatever the repository fills in.
			WalkThroughTrainingEntity walkThroughTrainingEntity = new WalkThroughTrainingEntity();
			var srequest = SelectRequest.FromRequest(request);
			using (var requestTrans = await request.BeginTransactionAsync())
			{
				// A nonzero TrainingId updates that existing row, and zero inserts a new training
				// row.
				if (obj.TrainingId != 0)
				{
					walkThroughTrainingEntity.__IsNewEntity = false;
					walkThroughTrainingEntity.__Id = obj.TrainingId;
				}
				else
				{
					walkThroughTrainingEntity.__IsNewEntity = true;
				}
				walkThroughTrainingEntity.WalkthroughId = obj.WalkthroughId;
				var res = await _repository.SaveAsync(request, walkThroughTrainingEntity);

				if (res.Status == ResponseStatus.Success)
				{
					// The commit or rollback runs only when this call opened the transaction, so a
					// transaction opened by a caller is left for that caller to finish.
					if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
					return ActionResponse.CreateSuccessResponse("WalkThrough Element saved successfully");
				}
				else
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					// A failed save returns code 417 with a fixed message, and the repository's
					// status details are not passed on.
					return ActionResponse.CreateErrorResponse("417", "WalkThrough element saving failed.");
				}
			}
		}


	}
}
