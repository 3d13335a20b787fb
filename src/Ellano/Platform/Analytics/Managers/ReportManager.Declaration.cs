using Ellano.Data;
using Ellano.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Managers
{
    partial class ReportManager : BaseManager, IReportManager
    {
    }
}
