/*
 * Saves, reads and deletes doctype relations, which pair a child doctype and property with a
 * parent doctype and property, and doc property relations tied to an app doctype. The save methods
 * open a request transaction and roll back with error 417 on failure. They commit only when that
 * call started the transaction, then re-read the saved row so the caller gets the info view.
 * Lookups build equality or IN expressions over the info types' property names, set them as the
 * request's filter, and call GetSingleAsync or GetListAsync. Some overloads AND with the filter
 * already on the request, while others replace it.
 */
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.DataSources.Attributes;

namespace Ellano.Platform.Forms.Managers
{
	internal partial class DocTypeManager
	{

		/// <summary>
		/// A DocTypeRelationId of 0 creates a new row; any other value edits an existing one, and
		/// an unknown id rolls back and returns 417. Every mapped field is copied from the request
		/// as given, so a zero in the request stores zero.
		/// </summary>
		public async Task<ActionResponse<DocTypeRelation>> SaveDocTypeRelationAsync(ActionRequest request, Requests.DocTypeRelation reqobj)
		{
			if (reqobj.DocTypeId <= 0) return ActionResponse<DocTypeRelation>.CreateErrorResponse("11", "DocTypeId is required");
			
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest srequest = SelectRequest.FromRequest(request);

				DocTypeRelationEntity entity;
				if (reqobj.DocTypeRelationId == 0)
				{
					entity = new DocTypeRelationEntity();
					entity.__IsNewEntity = true;
				}
				else //edit case
				{
					entity = await _repository.GetAsync<DocTypeRelationEntity>(srequest, reqobj.DocTypeRelationId);
					if (entity == null)
					{
						if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
						return ActionResponse<DocTypeRelation>.CreateErrorResponse("417", "DocTypeRelation not found");
					}
				}
				// For a new row this sets __Id to 0; the assigned id is taken from the repository
				// result below.
				entity.__Id = reqobj.DocTypeRelationId;
				entity.DocPropertyId = reqobj.DocPropertyId;
				entity.DocTypeId = reqobj.DocTypeId;
				entity.ParentDocPropertyId = reqobj.ParentDocPropertyId;
				entity.ParentDocTypeId = reqobj.ParentDocTypeId;
				entity.Level = reqobj.Level;
				entity.IndexNumber = reqobj.IndexNumber;
				entity.RelationTypeId = reqobj.RelationTypeId;

				ActionResponse<DocTypeRelationEntity> doctypeResult = await _repository.SaveAsync(request, entity);
				entity = doctypeResult.Result;
				if (entity == null)
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse<DocTypeRelation>.CreateErrorResponse("417", "DocTypeRelation Save Failed");
				}

				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

				// The re-read runs after the commit and returns the stored row as the info type,
				// which also carries names such as DocPropertyName and DocTypeName.
				SelectResponse<DocTypeRelation> info = await this.GetDocTypeRelationAsync(srequest, entity.__Id);

				return ActionResponse<DocTypeRelation>.CreateSuccessResponse("DoctypeRelations saved successfully", info.Result);
			}
		}

		[SelectMethod(ApiName = "Get DocTypeRelation by DoctypeById", AppName = "platform",
			Description = "Get DocTypeRelation by DoctypeById", ParamName1 = "docTypeid", UniqueName = "ellano_platform_forms_GetDocTypeRelationbyDoctypeById",
			MethodName = "getdoctyperelationbydoctypebyId", ModuleName = "doctypes", PackageName = "ellano")]
		public async Task<SelectResponse<List<DocTypeRelation>>> GetDocTypeRelationsbyDoctypeIdAsync(SelectRequest request, long DocTypeId)
		{
			// The doctype condition is ANDed with whatever filter the caller already set, and the
			// combined filter stays on the request after the call.
			Ellano.Data.Expressions.Exp exp = request.Filter();
			exp &= Exp.Eq(Infos.DocTypeRelation.Property.DocTypeId.ToString(), DocTypeId);
			request.Filter(exp);
			return await this.GetListAsync<DocTypeRelation>(request);
		}

		[SelectMethod(ApiName = "Get DocTypeRelation by formId", AppName = "platform",
			Description = "Get DocTypeRelation by DoctypeId", ParamName1 = "docTypeid", UniqueName = "ellano_platform_forms_GetDocTypeRelationbyDoctypeId",
			MethodName = "getdoctyperelationbydoctypeId", ModuleName = "doctypes", PackageName = "ellano")]
		public async Task<SelectResponse<List<DocTypeRelation>>> GetDocTypeRelationsbyInstalledAppAsync(SelectRequest request, long InstalledAppId)
		{
			Ellano.Data.Expressions.Exp exp = request.Filter();
			Ellano.Data.Expressions.Exp filter = Exp.Eq(Ellano.Platform.Apps.Infos.AppDoctype.Property.InstalledAppId.ToString(), InstalledAppId);
			// This subquery returns the doctype ids linked to the installed app. The inner join
			// drops link rows whose doctype is absent from ellanoforms_doctypes.
			Select query = new Select("ellano_appdoctypes")
					.InnerJoin("ellanoforms_doctypes", Exp.EqColumns("ellano_appdoctypes.doctypeid", "ellanoforms_doctypes.doctypeid"))
					.Columns("ellano_appdoctypes.doctypeid").Where(filter);
			// Relations are kept only when their DocTypeId appears in that subquery, so an app
			// with no linked doctypes matches no rows.
			exp &= Exp.In(Infos.DocTypeRelation.Property.DocTypeId.ToString(), query);
			request.Filter(exp);
			return await this.GetListAsync<DocTypeRelation>(request);
		}

		/// <summary>
		/// DocTypeId, DocPropertyId and ParentDocTypeId must all be nonzero; otherwise the
		/// transaction is rolled back and 417 is returned.
		/// </summary>
		public async Task<ActionResponse<DocPropertyRelation>> SaveDocPropertyRelationAsync(ActionRequest request, Requests.DocPropertyRelation Obj)
		{
			SelectResponse<DocPropertyRelation> result = new SelectResponse<DocPropertyRelation>();
			DocPropertyRelationEntity entity = new DocPropertyRelationEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				if (Obj.DocTypeId != 0 && Obj.DocPropertyId != 0 && Obj.ParentDocTypeId != 0)
				{
					if (Obj != null)
					{
						SelectRequest srequest = SelectRequest.FromRequest(request);
						if (Obj.DocPropertyRelationId == 0)
						{
							entity = new DocPropertyRelationEntity();
							entity.__IsNewEntity = true;
							entity.__Id = 0;
						}
						else
						{
							// When editing, the stored values are copied in first. If the id is
							// not found, the entity keeps default values but is still saved as an
							// existing row with that id.
							SelectResponse<DocPropertyRelation> DocPropertyRelation = await this.GetDocPropertyRelationAsync(srequest, Obj.DocPropertyRelationId);
							if (DocPropertyRelation.Result != null)
							{
								entity.DocTypeId = DocPropertyRelation.Result.DocTypeId;
								entity.DocPropertyId = DocPropertyRelation.Result.DocPropertyId;
								entity.AppDocTypeId = DocPropertyRelation.Result.AppDocTypeId;
								entity.ParentDocTypeId = DocPropertyRelation.Result.ParentDocTypeId;
								entity.ParentDocTypeIdValue = DocPropertyRelation.Result.ParentDocTypeIdValue;
								entity.ParentDocTypeTextValue = DocPropertyRelation.Result.ParentDocTypeTextValue;
								entity.IndexNumber = DocPropertyRelation.Result.IndexNumber;
							}
							entity.__Id = Obj.DocPropertyRelationId;
							entity.__IsNewEntity = false;
						}

						// Each field takes the request value only when it is nonzero and otherwise
						// keeps the stored one. With a stored IndexNumber of 3, a request
						// IndexNumber of 0 keeps 3, while 5 sets 5. A field therefore cannot be
						// set back to 0 through this method.
						entity.DocTypeId = Obj.DocTypeId != 0 ? Obj.DocTypeId : entity.DocTypeId;
						entity.DocPropertyId = Obj.DocPropertyId != 0 ? Obj.DocPropertyId : entity.DocPropertyId;
						entity.AppDocTypeId = Obj.AppDocTypeId != 0 ? Obj.AppDocTypeId : entity.AppDocTypeId;
						entity.ParentDocTypeId = Obj.ParentDocTypeId != 0 ? Obj.ParentDocTypeId : entity.ParentDocTypeId;
						entity.ParentDocTypeIdValue = Obj.ParentDocTypeIdValue != 0 ? Obj.ParentDocTypeIdValue : entity.ParentDocTypeIdValue;
						entity.ParentDocTypeTextValue = Obj.ParentDocTypeTextValue != 0 ? Obj.ParentDocTypeTextValue : entity.ParentDocTypeTextValue;
						entity.IndexNumber = Obj.IndexNumber != 0 ? Obj.IndexNumber : entity.IndexNumber;

						ActionResponse<DocPropertyRelationEntity> _entity = await _repository.SaveAsync(request, entity);
						entity = _entity.Result;
						if (entity == null)
						{
							if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
							return ActionResponse<DocPropertyRelation>.CreateErrorResponse("417", "DocPropertyRelation Save Failed");
						}

						// The saved row is read back inside the transaction, and the save is
						// rolled back if that read finds nothing.
						result = await this.GetDocPropertyRelationAsync(srequest, entity.__Id);

						if (result.Result == null)
						{
							if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
							return ActionResponse<DocPropertyRelation>.CreateErrorResponse("417", "DocPropertyRelation Save Failed");
						}

						if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

					}
					return ActionResponse<DocPropertyRelation>.CreateSuccessResponse("DocPropertyRelation Saved Successfully", result.Result);
				}
				if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
				return ActionResponse<DocPropertyRelation>.CreateErrorResponse("417", "DocTypes Cannot be null");
			}
		}

		/// <summary>
		/// All four ids must be positive, and the first one that is not returns error 11 naming it.
		/// A matching row must satisfy the caller's filter, the parent pair and the child pair
		/// together.
		/// </summary>
		public async Task<SelectResponse<DocTypeRelation>> GetDocTypeRelationAsync(SelectRequest request, long ParentDocTypeId, long ParentDocPropertyId, long ChildDocTypeId, long ChildDocPropertyId)
		{
				if (ParentDocTypeId <= 0) return SelectResponse<DocTypeRelation>.CreateErrorResponse("11", "ParentDocTypeId is required");
				if (ParentDocPropertyId <= 0) return SelectResponse<DocTypeRelation>.CreateErrorResponse("11", "ParentDocPropertyId is required");
				if (ChildDocTypeId <= 0) return SelectResponse<DocTypeRelation>.CreateErrorResponse("11", "ChildDocTypeId is required");
				if (ChildDocPropertyId <= 0) return SelectResponse<DocTypeRelation>.CreateErrorResponse("11", "ChildDocPropertyId is required");

				Ellano.Data.Expressions.Exp filter = request.Filter();
				Ellano.Data.Expressions.Exp exp = filter & Exp.And(
					Exp.Eq(Infos.DocTypeRelation.Property.ParentDocTypeId.ToString(), ParentDocTypeId),
					Exp.Eq(Infos.DocTypeRelation.Property.ParentDocPropertyId.ToString(), ParentDocPropertyId)
				);
				Ellano.Data.Expressions.Exp exp1 = (
					Exp.And(
						Exp.Eq(Infos.DocTypeRelation.Property.DocTypeId.ToString(), ChildDocTypeId),
						Exp.Eq(Infos.DocTypeRelation.Property.DocPropertyId.ToString(), ChildDocPropertyId))
				);
				request.Filter(Exp.And(exp, exp1));
				return await this.GetSingleAsync<DocTypeRelation>(request);
		}

		public async Task<SelectResponse<DocTypeRelation>> GetDocTypeRelationAsync(SelectRequest request, long DocTypeRelationId)
		{
			// A non-positive id returns error 11 without querying; otherwise the id condition is
			// ANDed with the caller's filter.
			if (DocTypeRelationId <= 0) return SelectResponse<DocTypeRelation>.CreateErrorResponse("11", "DocTypeRelationId is required");
			Ellano.Data.Expressions.Exp exp=request.Filter();
			exp&= Exp.Eq(Infos.DocTypeRelation.Property.DocTypeRelationId.ToString(), DocTypeRelationId);
			request.Filter(exp);
			return await this.GetSingleAsync<DocTypeRelation>(request);
		}

		public async Task<SelectResponse<DocTypeRelation>> GetDocTypeRelationAsync(SelectRequest request, long ChildDocTypeId, long ChildDocPropertyId)
		{
			Ellano.Data.Expressions.Exp exp1 = (
				Exp.And(
					Exp.Eq(Infos.DocTypeRelation.Property.DocTypeId.ToString(), ChildDocTypeId),
					Exp.Eq(Infos.DocTypeRelation.Property.DocPropertyId.ToString(), ChildDocPropertyId))
			);
			// Unlike the other relation lookups, this overload replaces any filter already on the
			// request. It does not check the ids, so a 0 is matched literally.
			request.Filter(exp1);
			return await this.GetSingleAsync<DocTypeRelation>(request);
		}

		/// <summary>
		/// This overload does the same parent-and-child match as the id overload, but by unique ids
		/// and with no check for null or empty values.
		/// </summary>
		public async Task<SelectResponse<DocTypeRelation>> GetDocTypeRelationAsync(SelectRequest request, string ParentDocTypeUniqueId, string ParentDocPropertyUniqueId, string ChildDocTypeUniqueId, string ChildDocPropertyUniqueId)
		{
			Ellano.Data.Expressions.Exp filter = request.Filter();
			Ellano.Data.Expressions.Exp exp = filter & Exp.And(
				Exp.Eq(Infos.DocTypeRelation.Property.ParentDocTypeUniqueId.ToString(), ParentDocTypeUniqueId),
				Exp.Eq(Infos.DocTypeRelation.Property.ParentDocPropertyUniqueId.ToString(), ParentDocPropertyUniqueId)
			);
			Ellano.Data.Expressions.Exp exp1 = (
				Exp.And(
					Exp.Eq(Infos.DocTypeRelation.Property.DocTypeUniqueId.ToString(), ChildDocTypeUniqueId),
					Exp.Eq(Infos.DocTypeRelation.Property.DocPropertyUniqueId.ToString(), ChildDocPropertyUniqueId))
			);
			request.Filter(Exp.And(exp, exp1));
			return await this.GetSingleAsync<DocTypeRelation>(request);
		}
	
		public async Task<SelectResponse<List<DocPropertyRelation>>> GetDocPropertyRelationByAppDocTypeIdAsync(SelectRequest request, long AppDocTypeId)
		{
			// The app doctype condition replaces the request's filter rather than adding to it.
			Ellano.Data.Expressions.Exp exp = (
				Exp.Eq(Infos.DocPropertyRelation.Property.AppDocTypeId.ToString(), AppDocTypeId)
			);
			request.Filter(exp);
			return await this.GetListAsync<DocPropertyRelation>(request);
		}

		public async Task<SelectResponse<DocPropertyRelation>> GetDocPropertyRelationAsync(SelectRequest request, long DocPropertyRelationId)
		{
			// This replaces the request's filter. SaveDocPropertyRelationAsync uses it to load the
			// stored row before editing and to re-read it after saving.
			Ellano.Data.Expressions.Exp exp = (
				Exp.Eq(Infos.DocPropertyRelation.Property.DocPropertyRelationId.ToString(), DocPropertyRelationId)
			);
			request.Filter(exp);
			return await this.GetSingleAsync<DocPropertyRelation>(request);
		}

		public async Task<SelectResponse<DocPropertyRelation>> GetDocPropertyRelationAsync(SelectRequest request, long DocTypeId, long DocPropertyId, long ParentDocTypeId)
		{
			// Matches the full key of doctype, property and parent doctype, and replaces any
			// filter on the request.
			Ellano.Data.Expressions.Exp exp1 = Exp.And(Exp.Eq(Infos.DocPropertyRelation.Property.DocTypeId.ToString(), DocTypeId), Exp.Eq(Infos.DocPropertyRelation.Property.DocPropertyId.ToString(), DocPropertyId));
			Ellano.Data.Expressions.Exp exp2 = Exp.Eq(Infos.DocPropertyRelation.Property.ParentDocTypeId.ToString(), ParentDocTypeId);
			Ellano.Data.Expressions.Exp exp = (Exp.And(exp1, exp2));
			request.Filter(exp);
			return await this.GetSingleAsync<DocPropertyRelation>(request);
		}
		public async Task<SelectResponse<List<DocPropertyRelation>>> GetDocPropertyRelationByDocTypeIdAndInstalledAppIdAsync(SelectRequest request, long DocTypeId, long InstalledAppId)
		{
			// This subquery selects the app doctype ids belonging to the installed app. Results
			// must keep the caller's filter, match the doctype, and have an AppDocTypeId in that
			// set.
			Select appDocTypes = new Select(new AppDoctypeEntity().__TableName).Columns(new[] { "AppDoctypeid" }).Where(Exp.Eq(AppDoctypeEntity.Property.InstalledAppId.ToString(), InstalledAppId));
			request.Filter(request.Filter() & Exp.Eq(DocPropertyRelation.Property.DocTypeId.ToString(), DocTypeId) & Exp.In(DocPropertyRelation.Property.AppDocTypeId.ToString(), appDocTypes));
			return await this.GetListAsync<DocPropertyRelation>(request);
		}

		public async Task<ActionResponse> DeleteDoctypeRelationByIdAsync(ActionRequest request, long DocTypeRelationId)
		{
			// Delegates straight to the repository; no transaction is opened here.
			return await _repository.DeleteAsync<DocTypeRelationEntity>(request, DocTypeRelationId);
		}

		public async Task<ActionResponse> DeleteDocPropertyRelationByIdAsync(ActionRequest request, long DocPropertyRelationId)
		{
			// Like the doctype relation delete, this passes through to the repository and returns
			// its response.
			return await _repository.DeleteAsync<DocPropertyRelationEntity>(request, DocPropertyRelationId);
		}
	}
}
