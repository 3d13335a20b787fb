/*
 * Serves as the base for the different kinds of form property. Each subclass carries layout data
 * such as row, width, label and section, and may override the save, join, export, portability and
 * delete hooks. In the base class, the value-returning hooks return null and the delete hooks
 * return a success response reading "Method Not Implemented", so callers must allow for null from
 * any hook a subclass does not override. Manager and repository instances are resolved from
 * DependencyConfig into static fields that every subclass shares.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Providers
{
    public abstract class FormProperty
    {
        protected FormProperty() { }

        public string PropertyName { get; set; }
        /// <summary>
        /// This property has no setter, so a subclass supplies its value by overriding it.
        /// </summary>
        public virtual UniqueKey ControlUniqueKey { get; }
        public string DocTypeName { get; set; }
        public long RowIndex { get; set; }
        public int Width { get; set; }
        public string PlaceHolder { get; set; }
        public string LabelName { get; set; }
        public bool IsRequired { get; set; }
        public string SectionName { get; set; }
        public Enums.SectionType SectionType { get; set; }
        public Enums.PropertyType PropertyType { get; set; }
        public bool IsSwitch { get; set; }
        public string GroupName { get; set; }

        public List<PropertySetting> PropertySettings { get; set; }
        public List<Validation> Validations { get; set; }

        /// <summary>
        /// These resolve when the type's static fields are initialised, so the dependency container
        /// must be configured before any FormProperty subclass is first used; every subclass then
        /// shares the same instances.
        /// </summary>
        protected static Apps.Managers.IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Apps.Managers.IAppManager>();
        protected static Forms.Managers.IDocTypeManager _doctypeManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Forms.Managers.IDocTypeManager>();
        protected static Analytics.Managers.IReportManager _reportmanager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Analytics.Managers.IReportManager>();
        protected static Forms.Managers.IFormManager _formManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Forms.Managers.IFormManager>();       
        protected static Forms.Managers.ITagManager _tagManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Forms.Managers.ITagManager>();
        protected static Data.IRepository _repository = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Data.IRepository>();
        protected static Portability.Managers.IPortabilityManager _portabilityManager = Ellano.Dependency.DependencyConfig.Resolve<Ellano.Platform.Portability.Managers.IPortabilityManager>();

        /// <summary>
        /// Each sync/async pair is independent: overriding one does not affect the other. For
        /// example, ScanFormProperty overrides only SaveAsync, so its Save still returns null.
        /// </summary>
        public virtual ActionResponse<string> Save(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            return null;
        }
        public virtual async Task<ActionResponse<string>> SaveAsync(ActionRequest request, string obj, long DocPropertyId, long FormPropertyId, long FormId)
        {
            // Task.Delay(0) returns a task that has already completed, so the await finishes at
            // once and the method simply yields null wrapped in a task.
            await Task.Delay(0);
            return null;
        }
        public virtual Ellano.Data.Sql.Select Join(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            return null;
        }
        public virtual async Task<Ellano.Data.Sql.Select> JoinAsync(SelectRequest request, Ellano.Data.Sql.Select sql, string Table, string Column, long FormPropertyId)
        {
            await Task.Delay(0);
            return null;
        }
        public virtual string Export(SelectRequest request, string jsonobj, bool IsDuplicateForm)
        {
            return null;
        }

        public virtual async Task<string> ExportAsync(SelectRequest request, string jsonobj, bool IsDuplicateForm)
        {
            await Task.Delay(0);
            return null;
        }

        /// <summary>
        /// The base returns null, and this hook has no async counterpart to override.
        /// </summary>
        public virtual Dictionary<string, object> GetIdColumnForPortability(SelectRequest request, long ParentFormPropertyId,
    IDictionary<string, object> reqObj, Infos.SimpleFormProperty formProperties)
        {
            return null;
        }

        /// <summary>
        /// With the default, a subclass that has no delete of its own still produces a success
        /// response with code "200".
        /// </summary>
        public virtual ActionResponse Delete(ActionRequest arequest, long FormPropertyId)
        {
            return ActionResponse.CreateSuccessResponse("200", "Method Not Implemented");
        }
        public virtual async Task<ActionResponse> DeleteAsync(ActionRequest arequest, long FormPropertyId)
        {
            await Task.Delay(0);
            return ActionResponse.CreateSuccessResponse("200", "Method Not Implemented");
        }

    }
}
