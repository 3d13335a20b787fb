/*
 * Resolves form, data list, reflection and file helper services from the dependency container when
 * a layout manager is constructed, and keeps them in fields for the rest of the class.
 */
using Newtonsoft.Json;
using System.Text.Encodings.Web;
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        #region variable

        private IReflectionHelper _reflectionHelper = null;


        private readonly IFormManager _formManager = null;

        private readonly IDataListManager _datalistManager = null;
        private readonly IFileHelper _fileHelper = null;

        #endregion
        #region constructor 

        public LayoutManager()
        {
            // These services are resolved once, when the object is created, so the container must
            // already be configured before any LayoutManager is constructed.
            _formManager = DependencyConfig.Resolve<IFormManager>();
            _datalistManager = DependencyConfig.Resolve<IDataListManager>();
            _reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
            _fileHelper = DependencyConfig.Resolve<IFileHelper>();
        }

        #endregion
    }
}
