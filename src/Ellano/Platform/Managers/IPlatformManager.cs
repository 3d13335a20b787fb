/*
 * Declares a manager contract, extending IManager, for reading report data and saving form data;
 * every operation comes keyed by either a numeric id or a string unique id, in untyped and generic
 * typed forms.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Managers
{
    public interface IPlatformManager : IManager
    {
        /// <summary>
        /// Single-result reads take an options object, which the list reads do not.
        /// </summary>
        Ellano.Data.Json Get(SelectRequest request, long ReportId, object options);
        Ellano.Data.Json Get(SelectRequest request, string ReportUniqueId, object options);
        Ellano.Data.Json GetList(SelectRequest request, long ReportId);
        Ellano.Data.Json GetList(SelectRequest request, string ReportUniqueId);
        ActionResponse Save(ActionResponse request, long FormId, object obj);
        ActionResponse Save(ActionResponse request, string FormUniqueId, object obj);
        /// <summary>
        /// Generic counterparts return SelectResponse&lt;T&gt; rather than Json.
        /// </summary>
        SelectResponse<T> Get<T>(SelectRequest request, long ReportId, object options);
        SelectResponse<T> Get<T>(SelectRequest request, string ReportUniqueId, object options);
        SelectResponse<T> GetList<T>(SelectRequest request, long ReportId);
        SelectResponse<T> GetList<T>(SelectRequest request, string ReportUniqueId);
        /// <summary>
        /// Typed saves return ActionResponse&lt;T&gt;.
        /// </summary>
        ActionResponse<T> Save<T>(ActionResponse request, long FormId, object obj);
        ActionResponse<T> Save<T>(ActionResponse request, string FormUniqueId, object obj);
    }
}
