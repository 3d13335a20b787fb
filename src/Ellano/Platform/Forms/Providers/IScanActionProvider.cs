/*
 * Contract for a scan action: metadata plus an async ExecuteAsync that reads through a
 * SelectRequest and returns a ScanActionResult, with no AppliedApps list.
 */
using System.Threading.Tasks;
using Ellano.Platform.Keys;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{
    public interface IScanActionProvider
    {

        string Assembly { get; }

        string ScanActionName { get; }

        string Description { get; }

        int ActionType { get; }

        UniqueKey UniqueId { get; }

        Task<SelectResponse<ScanActionResult>> ExecuteAsync(SelectRequest srequest, ScanActionObject obj);
    }
}
