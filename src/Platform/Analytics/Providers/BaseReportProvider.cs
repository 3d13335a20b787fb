/*
 * Abstract manager base that report providers extend, exposing an overridable read-only
 * application key.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;

namespace Platform.Analytics.Providers {
    public abstract class BaseReportProvider : BaseManager {
        #region Implement Nodes
        /// <summary>
        /// Nothing here assigns it, so it returns its type's default unless overridden.
        /// </summary>
        public virtual UniqueKey AppUniqueKey { get; }
        #endregion
        protected BaseReportProvider() {
        }
    }
}
