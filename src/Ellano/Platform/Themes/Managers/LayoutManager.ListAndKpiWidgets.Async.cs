/*
 * Looks up widget layouts and detail-widget properties by narrowing the caller's select filter,
 * and creates or updates list and KPI widgets inside a request transaction. The lookups AND an id
 * condition onto any existing filter and store it back on the request. The save methods copy the
 * incoming fields onto a new or fetched entity, save it through the repository and return only the
 * saved id. Commit and rollback run only when the transaction was started here, so an outer
 * transaction is left to its owner.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Web;
using Ellano.Data.Expressions;
using Ellano.Platform.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using WidgetLayout = Ellano.Platform.Themes.Infos.WidgetLayout;
using DetailsWidgetProperty = Ellano.Platform.Themes.Infos.DetailsWidgetProperty;
using KPIWidget = Ellano.Platform.Navigation.Infos.KPIWidget;

namespace Ellano.Platform.Themes.Managers
{
	public partial class LayoutManager : BaseManager
	{
		public async Task<SelectResponse<WidgetLayout>> GetWidgetLayoutByIdAsync(SelectRequest request, long WidgetLayoutId)
		{
			Exp exp = Exp.Eq(Ellano.Platform.Themes.Infos.WidgetLayout.Property.WidgetLayoutId.ToString(), WidgetLayoutId);
			// With no existing filter the id condition stands alone; otherwise it is ANDed with
			// it, so a caller's extra conditions still apply.
			exp = (request.Filter() == null) ? exp : request.Filter() & exp;
			// The combined filter is written back, so the caller's request object carries it after
			// this method returns.
			request.Filter(exp);
			return await base.GetSingleAsync<WidgetLayout>(request);
		}

		public async Task<SelectResponse<List<DetailsWidgetProperty>>> GetPropertyDetailsAsync(SelectRequest request, long DetailsWidgetId)
		{
			Exp exp = Exp.Eq(Ellano.Platform.Themes.Infos.DetailsWidgetProperty.Property.DetailWidgetId.ToString(), DetailsWidgetId);
			// Same combining rule as above, filtering the property list by the detail widget id.
			exp = (request.Filter() == null) ? exp : request.Filter() & exp;
			request.Filter(exp);
			return await base.GetListAsync<DetailsWidgetProperty>(request);
		}

		public async Task<ActionResponse<Ellano.Platform.Navigation.Infos.ListWidget>> SaveListWidgetAsync(ActionRequest request, Ellano.Platform.Themes.Requests.ListWidget obj)
		{
			ListWidgetEntity entity;
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest sRequest=SelectRequest.FromRequest(request);
				// An id of zero means create; any other id loads the stored row through a select
				// request built from the same request.
				if (obj.ListWidgetId == 0)
				{
					entity = new ListWidgetEntity();
				}
				else
				{
					entity = await _repository.GetAsync<ListWidgetEntity>(sRequest, obj.ListWidgetId);
				}
				entity.WidgetDesignId = obj.WidgetDesignId;
				entity.WidgetLayoutId = obj.WidgetLayoutId;
				entity.DataListId = obj.DataListId;
				entity.Parameter = obj.Parameters;
				entity.WidgetId = obj.WidgetId;
				entity.UniqueId = obj.UniqueId;
				entity.Title = obj.Title;
				entity.IsSearchable = obj.IsSearchable;
				entity.IsSortable = obj.IsSortable;
				entity.IsPagination = obj.IsPagination;
				entity.HeaderText = obj.HeaderText;
				entity.TemplateText = obj.TemplateText;
				entity.JS = obj.JS;
				entity.Icon = obj.Icon;
				entity.LinkUrl = obj.LinkUrl;
				var result = await _repository.SaveAsync(request, entity);
				if (result.Status == ResponseStatus.Error)
				{
					// Rollback only when this method opened the transaction; the using block
					// disposes it either way before the error response returns.
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse<Ellano.Platform.Navigation.Infos.ListWidget>.CreateErrorResponse("417", "ListWidget Saving Failed");
				}
				// The entity returned by the save replaces the local one, so the id reported below
				// comes from the saved row.
				entity = result.Result;
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
			}
			Ellano.Platform.Navigation.Infos.ListWidget Winfo = new Ellano.Platform.Navigation.Infos.ListWidget();
			Winfo.ListWidgetId = entity.__Id;
			return ActionResponse<Ellano.Platform.Navigation.Infos.ListWidget>.CreateSuccessResponse("ListWidget Saved Successfully", Winfo);
		}

		public async Task<ActionResponse<KPIWidget>> SaveKpiWidgetAsync(ActionRequest request, Ellano.Platform.Themes.Requests.KPI obj)
		{
			KPIWidgetEntity entity = new KPIWidgetEntity();
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				SelectRequest sRequest=SelectRequest.FromRequest(request);
				if (obj.KPIWidgetId == 0)
				{
					// The new-entity flag is set explicitly here: true for id zero, false after
					// loading an existing row.
					entity.__IsNewEntity=true;
				}
				else
				{
					entity = await _repository.GetAsync<KPIWidgetEntity>(sRequest, obj.KPIWidgetId);
					entity.__IsNewEntity=false;
				}
				entity.WidgetDesignId = obj.WidgetDesignId;
				entity.WidgetLayoutId = obj.WidgetLayoutId;
				entity.ReportId = obj.ReportId;
				entity.Parameter = obj.Parameters;
				entity.WidgetId = obj.WidgetId;
				entity.UniqueId = obj.UniqueId;
				entity.Title = obj.Title;
				entity.Icon = obj.Icon;
				entity.Color = obj.Color;
				entity.LinkUrl = obj.LinkUrl;
				entity.LinkReportId = obj.LinkReportId;
				entity.Selected_Columns = obj.Selected_Columns;
				entity.Selected_Columns_Labels = obj.Selected_Columns_Labels;
				entity.KpiSetting = obj.KpiSetting;
				// Height is copied only when the portlet widget id is zero; otherwise a loaded
				// widget keeps its stored height and a new one keeps the entity's default.
				if(obj.PortletWidgetId==0){
					entity.KpiHeight=obj.KpiHeight;
				}
				var result = await _repository.SaveAsync(request, entity);
				if (result.Status == ResponseStatus.Error)
				{
					if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
					return ActionResponse<KPIWidget>.CreateErrorResponse("417", "KpiWidget Saving Failed");
				}
				entity=result.Result;
				KPIWidget Winfo = new KPIWidget();
				Winfo.KPIWidgetId = entity.__Id;
				// Commit happens inside the using block, before the success response is returned.
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
				return ActionResponse<KPIWidget>.CreateSuccessResponse("KpiWidget Saved Successfully", Winfo);
			}
		}
	}
}
