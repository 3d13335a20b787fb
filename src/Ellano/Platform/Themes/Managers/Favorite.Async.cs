/*
 * Stores and reads favorites that belong to the current user, found either by favorite id or by
 * the (TypeId, RefId) pair they point at. SaveFavoriteAsync uses the (TypeId, RefId) lookup to
 * find an existing row to update. It then counts the user's favorites to set a display index and
 * saves through the repository inside a request transaction. DeleteFavoriteByFavoriteIdAsync uses
 * the same lookup before deleting. UpdateFavoriteIndexAsync rewrites the order in one batch of
 * parameterized SQL. Commit and rollback run only when StartedLocal is true, so a transaction
 * opened by a caller is left for that caller to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Ellano.Data;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Both GetFavoriteAsync overloads, GetMyFavoritesAsync and the reorder SQL add a CreatedBy
    /// condition for the caller's user id, so rows created by other users are never matched.
    /// </summary>
    internal class FavoriteManager : BaseManager, IFavoriteManager
    {
        [SelectMethod(ApiName = "get favorites", AppName = "platform", Description = "Get favorites", UniqueName = "ellano_themes_favorites_getfavorites", MethodName = "getfavorites", ModuleName = "themes", PackageName = "ellano", HasIdValue = false)]
        public async Task<SelectResponse<List<Favorite>>> GetFavoritesAsync(SelectRequest request)
        {
            // Adds no condition of its own and returns whatever the request's filter selects;
            // SaveFavoriteAsync sets a CreatedBy filter before it calls this.
            return await GetListAsync<Favorite>(request);
        }

        [SelectMethod(ApiName = "get favorite by id", AppName = "platform", Description = "Get favorite by id", UniqueName = "ellano_themes_favorite_getfavoritebyid", MethodName = "getfavorite", ModuleName = "themes", PackageName = "ellano", ParamName1 = "favoriteid", HasIdValue = false)]
        public async Task<SelectResponse<Favorite>> GetFavoriteAsync(SelectRequest request, long FavoriteId)
        {
            // Takes the request's existing filter and ANDs on the id and the caller's user id, so
            // an id owned by another user returns no row.
            Exp exp = request.Filter();

            exp &= Exp.Eq(Favorite.Property.FavoriteId.ToString(), FavoriteId);
            exp &= Exp.Eq(Favorite.Property.CreatedBy.ToString(), request.Identity.UserId);

            request.Filter(exp);

            return await GetSingleAsync<Favorite>(request);
        }

        [SelectMethod(ApiName = "get favorite by typeid and refid", AppName = "platform", Description = "Get favorite by typeid and refid", UniqueName = "ellano_themes_favorite_getfavoritebytypeidandrefid", MethodName = "getfavoritebytypeidandrefid", ModuleName = "themes", PackageName = "ellano", ParamName1 = "typeid", ParamName2 = "refid", HasIdValue = false)]

        public async Task<SelectResponse<Favorite>> GetFavoriteAsync(SelectRequest request, int TypeId, long RefId)
        {
            // The (TypeId, RefId) pair, scoped to the caller, is the key that SaveFavoriteAsync
            // and DeleteFavoriteByFavoriteIdAsync use to find an existing favorite.
            Exp exp = request.Filter();

            exp &= Exp.Eq(Favorite.Property.TypeId.ToString(), TypeId);
            exp &= Exp.Eq(Favorite.Property.RefId.ToString(), RefId);
            exp &= Exp.Eq(Favorite.Property.CreatedBy.ToString(), request.Identity.UserId);

            request.Filter(exp);

            return await GetSingleAsync<Favorite>(request);
        }

        [ActionMethod(ApiName = "Save favorite", AppName = "platform", Description = "save favorite", UniqueName= "ellano_themes_favorite_save", MethodName = "savefavorite", ModuleName = "themes", PackageName = "ellano")]
        public async Task<ActionResponse<Favorite>> SaveFavoriteAsync(ActionRequest request, Ellano.Platform.Themes.Requests.Favorite obj)
        {
            // Both lookups below run on this select request, which is built from the action
            // request and carries its identity.
            var srequest = SelectRequest.FromRequest(request);

            // A zero id is resolved through the caller's favorite for the same TypeId and RefId,
            // so saving the same item twice updates that row and does not insert a second one.
            if (obj.FavoriteId == 0)
            {
                var favInfo = await GetFavoriteAsync(srequest, obj.TypeId, obj.RefId);

                if (favInfo.Result != null)
                {
                    obj.FavoriteId = favInfo.Result.FavoriteId;
                }
            }

            // The favorites listed here are only the caller's, and their count decides the display
            // index.
            srequest.Filter(Exp.Eq(Favorite.Property.CreatedBy.ToString(), srequest.Identity.UserId));

            var oldFavInfos = await GetFavoritesAsync(srequest);

            // Example: with 3 existing favorites the index becomes 4, and with none it stays 1.
            // The value is written whether the entity is new or already exists.
            int displayIndex = 1;

            if (oldFavInfos != null && oldFavInfos.Result.Count > 0)
                displayIndex = oldFavInfos.Result.Count + 1;

            using (RequestTransaction requestFavoriteGroup = await request.BeginTransactionAsync())
            {
                FavoriteEntity favoriteEntity = null;

                // An entity is loaded only for a nonzero id. If that id finds nothing, the code
                // falls through to create a new entity.
                if (obj.FavoriteId != 0)
                    favoriteEntity = await _repository.GetAsync<FavoriteEntity>(srequest, obj.FavoriteId);
                
                if(favoriteEntity == null)
                {
                    // __IsNewEntity tells SaveAsync whether to insert or update. An existing row
                    // also gets __Id from the request, so the update targets that id.
                    favoriteEntity = new FavoriteEntity() { __IsNewEntity = true };
                }
                else
                {
                    favoriteEntity.__IsNewEntity = false;
                    favoriteEntity.__Id = obj.FavoriteId;
                }

                favoriteEntity.TypeId = obj.TypeId;
                favoriteEntity.RefId = obj.RefId;
                favoriteEntity.DisplayIndex = displayIndex;

                var _result = await _repository.SaveAsync(request, favoriteEntity);

                if (_result.Status == ResponseStatus.Success)
                {
                    if (requestFavoriteGroup.StartedLocal)
                        await request.CommitTransactionAsync();

                    // The response carries only the id read from the saved entity's __Id.
                    return ActionResponse<Favorite>.CreateSuccessResponse("Added to Favorite", new Favorite() { FavoriteId = _result.Result.__Id });
                }
                else
                {
                    // A failed save rolls back only a transaction that this call opened, and
                    // returns code 417.
                    if (requestFavoriteGroup.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<Favorite>.CreateErrorResponse("417", "Favorite Save failed");
                }
            }
        }

        [ActionMethod(ApiName = "delete favorite", AppName = "platform", Description = "delete favorite", UniqueName = "ellano_themes_favorites_deletefavorite", MethodName = "deletefavorite", ParamName1 = "typeid", ParamName2 = "refid", ModuleName = "themes", PackageName = "ellano")]
        public async Task<ActionResponse<Favorite>> DeleteFavoriteByFavoriteIdAsync(ActionRequest request, int TypeId, long RefId)
        {
            var srequest = SelectRequest.FromRequest(request);

            // The lookup is scoped to the caller, and the delete then uses the FavoriteId it
            // found.
            var favInfo = await GetFavoriteAsync(srequest, TypeId, RefId);

            if (favInfo.Result != null)
            {
                using (RequestTransaction requestFavDeleteTrans = await request.BeginTransactionAsync())
                {
                    await _repository.DeleteAsync<FavoriteEntity>(request, favInfo.Result.FavoriteId);

                    if (requestFavDeleteTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<Favorite>.CreateSuccessResponse("Removed from favorites", null);
                }
            }
            else
            {
                // Result is always null in this branch, so the test depends on Status. A
                // successful lookup that found no row gives 404, and a failed lookup passes on its
                // own code and message.
                if (favInfo.Result == null && favInfo.Status == ResponseStatus.Success)
                {
                    return ActionResponse<Favorite>.CreateErrorResponse("404", "Removed from favorite");
                }
                else
                    return ActionResponse<Favorite>.CreateErrorResponse(favInfo.Code, favInfo.Message);
            }
        }

        [SelectMethod(ApiName = "Get My Favorites", AppName = "platform", Description = "To Get My Favorites", UniqueName = "ellano_navigation_getmyfavorites", MethodName = "getmyfavorites", ModuleName = "themes", PackageName = "ellano")]
        public async Task<SelectResponse<List<MyFavorite>>> GetMyFavoritesAsync(SelectRequest request)
        {
            // Works like GetFavoriteAsync but only adds the CreatedBy condition, and returns every
            // match in the MyFavorite shape.
            Exp exp = request.Filter();

            exp &= Exp.Eq(Favorite.Property.CreatedBy.ToString(), request.Identity.UserId);
            request.Filter(exp);

            return await GetListAsync<MyFavorite>(request);
        }

        [ActionMethod(ApiName = "Update Favorites Index",
            AppName = "platform", Description = "update favorite index",
            UniqueName = "ellano_themes_favorite_updatefavoriteindex",
            MethodName = "updatefavoriteindex", ModuleName = "favorites", 
            PackageName = "ellano")]
        public async Task<ActionResponse> UpdateFavoriteIndexAsync(ActionRequest request, List<Ellano.Platform.Themes.Requests.Favorite> FavList)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);

            using (RequestTransaction requestFavoriteGroup = await request.BeginTransactionAsync())
            {
                try
                {
                    // Builds one UPDATE per list entry, each with numbered parameters, and the
                    // list position sets displayindex. Example: ids [42, 7] give favorite 42 index
                    // 1 and favorite 7 index 2. An id the caller doesn't own matches no row
                    // because of the createdby condition.
                    string updQry = string.Empty;
                    List<Parameter> parameters = new List<Parameter>();
                    // One @createdBy parameter is shared by every statement in the batch.
                    parameters.Add(new Parameter("@createdBy", request.Identity.UserId));

                    for (int i = 0; i < FavList.Count; i++)
                    {
                        parameters.Add(new Parameter("@displayIndex_" + i.ToString(), (i + 1)));
                        parameters.Add(new Parameter("@favoriteId_" + i.ToString(), FavList[i].FavoriteId));

                        updQry += " update ellano_favorites set displayindex = @displayIndex_" + i.ToString() + " where favoriteid = @favoriteId_" + i.ToString() + " and createdby = @createdBy ;\n";
                    }

                    var connection = GetConnectionAsync(request);

                    // The whole batch runs in a single call inside the transaction opened above.
                    await _dbContext.ExecuteAsync(connection, updQry, Ellano.Data.Enums.InstructionType.Update, parameters);

                    if (requestFavoriteGroup.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse.CreateSuccessResponse("Favorites Index updated successfully");
                }
                catch(Exception ex)
                {
                    if (requestFavoriteGroup.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", "Error while updating the index : " + ex.Message);
                }
            }
        }
    }
}
