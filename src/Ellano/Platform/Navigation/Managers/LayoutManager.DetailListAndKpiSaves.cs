/*
 * Create-or-update operations for dashboard widgets: grid placement of a generic widget, detail
 * widgets with their child property rows, list widgets and KPI widgets, plus filtered single or
 * list lookups used alongside them. Each save follows the same pattern: resolve an existing entity
 * by id (or by unique id where supported), otherwise create a new one. It then copies request
 * fields onto the entity, saves through the repository and commits only when the transaction
 * reports StartedLocal. SaveDetailWidget also syncs its child property rows, deleting stored rows
 * absent from the request and saving each supplied row through SaveDetailWidgetProperties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.BusinessRules;
using Ellano.Platform.Caching.Manager;
using Ellano.Platform.Counters;
using Ellano.Platform.Counters.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Attributes;
using Ellano.Platform.Data.Connections;
using Ellano.Platform.Data.Filters;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Email;
using Ellano.Platform.Extensions;
using Ellano.Platform.Location;
using Ellano.Platform.Managers;
using Ellano.Platform.MediaHandling;
using Ellano.Platform.Navigation;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Infos;
using Platform = Ellano.Platform;

namespace Ellano.Platform.Navigation.Managers
{

    public partial class LayoutManager : BaseManager, ILayoutManager
    {

        /// <summary>
        /// Persists only the grid geometry (width, height, X, Y) of a widget; every other widget
        /// column keeps its stored value. The response always carries a null result, so callers get
        /// no id back.
        /// </summary>
        [ActionMethod(ApiName = "UpdateDragandDropWidget", AppName = "apps", Description = "Update Widget size of the portlet", UniqueName = "ellano_navigation_apps_widgets_update", MethodName = "UpdateDragandDropWidget", ModuleName = "platform", PackageName = "ellano")]
        public ActionResponse<Widget> UpdateDragandDropWidget(ActionRequest request, Requests.Widget obj)
        {
            // Set from the loaded entity but not read again within this method.
            long WidgetLayoutId = 0;
            WidgetEntity entity = null;
            Ellano.Platform.Navigation.Infos.Widget result = null;
            using (RequestTransaction trans = request.BeginTransaction())
            {
                SelectRequest objRequest = SelectRequest.FromRequest(request);

                // A unique id takes precedence over the numeric id for the lookup; WidgetId is
                // consulted only when UniqueId is null.
                if (obj.UniqueId != null)
                {
                    result = this.GetWidget(objRequest, obj.UniqueId).Result;
                }
                else
                {
                    if (obj.WidgetId != 0)
                        result = this.GetWidget(objRequest, obj.WidgetId).Result;
                }
                // A new entity is built only when there is no numeric id and no widget was found
                // by unique id. Example: UniqueId matches widget 40 and WidgetId is 0, so the else
                // branch loads id 40.
                if (obj.WidgetId == 0 && result == null)
                {
                    entity = new WidgetEntity();
                }
                else
                {
                    // A nonzero WidgetId in the request wins even when a different widget was
                    // found by unique id.
                    long widgetIid = obj.WidgetId;
                    if (obj.WidgetId == 0)
                    {
                        widgetIid = result.WidgetId;
                    }
                    entity = _repository.Get<WidgetEntity>(objRequest, widgetIid);
                    // Marks the loaded entity as existing so the repository save updates the row
                    // instead of inserting one.
                    entity.__IsNewEntity = false;
                    WidgetLayoutId = entity.WidgetLayoutId;
                }

                entity.Width = obj.Width;
                entity.Height = obj.Height;
                entity.X = obj.X;
                entity.Y = obj.Y;
                ActionResponse<WidgetEntity> response = _repository.Save<WidgetEntity>(request, entity);
                entity = response.Result;

                if (trans.StartedLocal)
                    request.CommitTransaction();
            }
            return ActionResponse<Widget>.CreateSuccessResponse("Widget Updated successfully", null);
        }

        /// <summary>
        /// Narrows the request's filter to the given app unique id and widget id, ANDed with any
        /// filter already on the request. The request's filter is replaced, so reusing the same
        /// request carries these conditions into later queries.
        /// </summary>
        public SelectResponse<PortletWidgetProvider> GetAppWidgetProvider(SelectRequest request, string AppUniqueId, long WidgetId)
        {
            Exp exp = Exp.Eq(PortletWidgetProvider.Property.AppUniqueId.ToString(), AppUniqueId);
            exp = (request.Filter() == null ? exp : request.Filter() & exp);
            exp &= Exp.Eq(PortletWidgetProvider.Property.WidgetId.ToString(), WidgetId);
            request.Filter(exp);
            return GetSingle<PortletWidgetProvider>(request);
        }
        /// <summary>
        /// Same filter pattern as above, keyed on the layout id alone, returning a single layout.
        /// </summary>
        public SelectResponse<WidgetLayout> GetWidgetLayoutById(SelectRequest request, long WidgetLayoutId)
        {
            Exp exp = Exp.Eq(WidgetLayout.Property.WidgetLayoutId.ToString(), WidgetLayoutId);
            exp = (request.Filter() == null ? exp : request.Filter() & exp);
            request.Filter(exp);
            return GetSingle<WidgetLayout>(request);
        }
        /// <summary>
        /// Upserts a detail widget and then reconciles its property rows against
        /// obj.DetailWidgetData. The response carries a null result.
        /// </summary>
        public ActionResponse<DetailsWidget> SaveDetailWidget(ActionRequest request, Requests.DetailWidget obj)
        {
            DetailsWidgetEntity entity = null;
            using (RequestTransaction trans = request.BeginTransaction())
            {
                SelectRequest objRequest = SelectRequest.FromRequest(request);
                // Id 0 means create; any other id loads the stored entity, which must exist for
                // the assignments below.
                if (obj.DetailWidgetId == 0)
                {
                    entity = new DetailsWidgetEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = _repository.Get<DetailsWidgetEntity>(objRequest, obj.DetailWidgetId);
                }

                entity.WidgetDesignId = obj.WidgetDesignId;
                entity.WidgetLayoutId = obj.WidgetLayoutId;
                // The request's DataListId is stored in the entity's ReportId column.
                entity.ReportId = obj.DataListId;
                entity.Parameters = obj.Parameters;
                entity.UniqueId = obj.UniqueId;
                entity.WidgetId = obj.WidgetId;
                entity.Title = obj.Title;
                entity.LinkUrl = obj.LinkUrl;
                entity.Icon = obj.Icon;
                ActionResponse<DetailsWidgetEntity> response = _repository.Save<DetailsWidgetEntity>(request, entity);
                // The commit happens before the property rows below are deleted and saved; those
                // later repository calls run after it.
                if (trans.StartedLocal)
                    request.CommitTransaction();
                entity = response.Result;
                var result = new DetailsWidget();
                // The saved entity's id, including a freshly generated one for a new widget,
                // becomes the parent id for every property row saved below.
                result.DetailWidgetId = entity.__Id;
                //Deleting Widget Properties for the edit time.
                var KpiWidgetProperties = GetPropertyDetails(objRequest, obj.DetailWidgetId);

                if (KpiWidgetProperties.Result.Count() > 0)
                {
                    List<long> ids = new List<long>();
                    // Collects the ids of incoming properties; new ones contribute 0.
                    foreach (Requests.DetailsWidgetProperty Ids in obj.DetailWidgetData)
                    {
                        ids.Add(Ids.DetailsWidgetPropertyId);
                    }
                    List<string> missingIds = new List<string>();
                    foreach (Ellano.Platform.Navigation.Infos.DetailsWidgetProperty res in KpiWidgetProperties.Result)
                    {
                        // FirstOrDefault yields 0 when the stored id is absent from the incoming
                        // ids, which marks the stored row for deletion.
                        var selected = ids.Where(x => x == res.DetailsWidgetPropertyId).Select(x => x).FirstOrDefault();
                        if (selected == 0)
                        {
                            missingIds.Add(res.DetailsWidgetPropertyId.ToString());
                        }
                    }
                    // Example: stored rows 5, 6, 7 and incoming ids 5, 0, 7 leave only 6 here; 6
                    // is deleted and the incoming 0 becomes a new row below.
                    foreach (var Id in missingIds)
                    {
                        _repository.Delete<DetailsWidgetPropertyEntity>(request, Convert.ToInt64(Id));
                    }

                }


                //To save Widget Properties
                foreach (Requests.DetailsWidgetProperty dwd in obj.DetailWidgetData)
                {
                    // Copies each incoming property but rebinds it to the saved widget's id, so
                    // rows supplied with any other parent id are attached to this widget.
                    Requests.DetailsWidgetProperty Dwp = new Requests.DetailsWidgetProperty
                    {
                        Value = dwd.Value,
                        Label = dwd.Label,
                        HyperLink = dwd.HyperLink,
                        PropertyIndex = dwd.PropertyIndex,
                        DetailWidgetId = result.DetailWidgetId,
                        DetailsWidgetPropertyId = dwd.DetailsWidgetPropertyId,
                        ConverterType=dwd.ConverterType,
                        ConverterValue=dwd.ConverterValue
                    };


                    // Each property is saved in its own call, which opens its own transaction; the
                    // returned id is not used.
                    var detailProps = this.SaveDetailWidgetProperties(request, Dwp);
                }

            }

            return ActionResponse<DetailsWidget>.CreateSuccessResponse("DetailWidget Saved Successfully", null);

        }

        /// <summary>
        /// Creates a property row when DetailsWidgetPropertyId is 0, otherwise loads and overwrites
        /// the stored row, then returns only the resulting id.
        /// </summary>
        public ActionResponse<DetailsWidgetProperty> SaveDetailWidgetProperties(ActionRequest request, Requests.DetailsWidgetProperty obj)
        {
            DetailsWidgetPropertyEntity entity = null;
            {
                using (RequestTransaction trans = request.BeginTransaction())
                {
                    if (obj.DetailsWidgetPropertyId == 0)
                    {
                        entity = new DetailsWidgetPropertyEntity();
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        SelectRequest objRequest = SelectRequest.FromRequest(request);
                        entity = _repository.Get<DetailsWidgetPropertyEntity>(objRequest, obj.DetailsWidgetPropertyId);
                    }
                    entity.Value = obj.Value;
                    entity.Label = obj.Label;
                    entity.HyperLink = obj.HyperLink;
                    entity.PropertyIndex = obj.PropertyIndex;
                    entity.DetailWidgetId = obj.DetailWidgetId;
                    // The converter type is stored as its integer value.
                    entity.ConverterType =(int)obj.ConverterType;
                    entity.ConverterValue = obj.ConverterValue;

                    ActionResponse<DetailsWidgetPropertyEntity> response = _repository.Save<DetailsWidgetPropertyEntity>(request, entity);
                    entity = response.Result;
                    // Commits only when the transaction opened here reports StartedLocal.
                    if (trans.StartedLocal)
                        request.CommitTransaction();
                }
            }
         
            var result1 = new Ellano.Platform.Navigation.Infos.DetailsWidgetProperty();
            // For a new row, __Id is read from the entity returned by the save.
            result1.DetailsWidgetPropertyId = entity.__Id;
            return ActionResponse<Ellano.Platform.Navigation.Infos.DetailsWidgetProperty>.CreateSuccessResponse("DetailWidgetProperties Saved Successfully", result1);
        }

        /// <summary>
        /// Returns every property row whose DetailWidgetId equals the given id, ANDed with any
        /// filter already on the request; the request's filter is replaced in place.
        /// </summary>
        public SelectResponse<List<Ellano.Platform.Navigation.Infos.DetailsWidgetProperty>> GetPropertyDetails(SelectRequest request, long DetailsWidgetId)
        {
            Exp exp = Exp.Eq(Ellano.Platform.Navigation.Infos.DetailsWidgetProperty.Property.DetailWidgetId.ToString(), DetailsWidgetId);
            exp = (request.Filter() == null ? exp : request.Filter() & exp);
            request.Filter(exp);
            return GetList<Ellano.Platform.Navigation.Infos.DetailsWidgetProperty>(request);
        }

        /// <summary>
        /// Upserts a list widget keyed solely by ListWidgetId (0 creates) and returns the saved id.
        /// Unlike the detail and KPI saves, the new entity is not explicitly flagged as new.
        /// </summary>
        public ActionResponse<ListWidget> SaveListWidget(ActionRequest request, Requests.ListWidget obj)
        {
            ListWidgetEntity entity = null;
            using (RequestTransaction trans = request.BeginTransaction())
            {
                SelectRequest objRequest = SelectRequest.FromRequest(request);
                if (obj.ListWidgetId == 0)
                {
                    entity = new ListWidgetEntity();
                }
                else
                {
                    entity = _repository.Get<ListWidgetEntity>(objRequest, obj.ListWidgetId);
                }

                entity.WidgetDesignId = obj.WidgetDesignId;
                entity.WidgetLayoutId = obj.WidgetLayoutId;
                entity.DataListId = obj.DataListId;
                // The request's Parameters value is stored in the entity's Parameter column.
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
                ActionResponse<ListWidgetEntity> response = _repository.Save<ListWidgetEntity>(request, entity);
                entity = response.Result;
                if (trans.StartedLocal)
                    request.CommitTransaction();
            }

            var result = new ListWidget();
            result.ListWidgetId = entity.__Id;
            return ActionResponse<ListWidget>.CreateSuccessResponse("ListWidget Saved Successfully", result);

        }
        /// <summary>
        /// Upserts a KPI widget, letting a matching unique id override the numeric id, and returns
        /// the saved id.
        /// </summary>
        public ActionResponse<KPIWidget> SaveKpiWidget(ActionRequest request, Ellano.Platform.Navigation.Requests.KPI obj)
        {
            KPIWidgetEntity entity = null;
            using (RequestTransaction trans = request.BeginTransaction())
            {
                SelectRequest objRequest = SelectRequest.FromRequest(request);

                // When UniqueId matches a stored KPI widget, its id is written back into obj,
                // changing the caller's request object. Example: KPIWidgetId 0 with a UniqueId
                // that matches record 12 updates record 12 instead of inserting a duplicate.
                if (!string.IsNullOrEmpty(obj.UniqueId))
                {
                    var kpiresult = GetKPIWidget(objRequest, obj.UniqueId);
                    if (kpiresult.Result != null)
                        obj.KPIWidgetId = kpiresult.Result.KPIWidgetId;
                }

                // Without a unique-id match, a supplied nonzero KPIWidgetId is still used as-is,
                // and 0 creates a new widget.
                if (obj.KPIWidgetId == 0)
                {
                    entity = new KPIWidgetEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = _repository.Get<KPIWidgetEntity>(objRequest, obj.KPIWidgetId);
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
                // Selected columns and their labels are stored as two separate values, copied
                // unchanged from the request.
                entity.Selected_Columns = obj.Selected_Columns;
                entity.Selected_Columns_Labels = obj.Selected_Columns_Labels;
                entity.KpiHeight = obj.KpiHeight;
                ActionResponse<KPIWidgetEntity> response = _repository.Save<KPIWidgetEntity>(request, entity);
                entity = response.Result;
                if (trans.StartedLocal)
                    request.CommitTransaction();
            }

            var result = new KPIWidget();
            // For a new widget, __Id is read from the entity returned by the save.
            result.KPIWidgetId = entity.__Id;
            return ActionResponse<KPIWidget>.CreateSuccessResponse("KpiWidget Saved Successfully", result);

        }
    }
}
