using System;
using Ellano.Platform.Data;

namespace Ellano.Utilities.Conflicts.Requests;

/// <summary>
///     Request class for Conflict
/// </summary>
[Serializable]
public class Conflict : BaseRequest
{
    /// <summary>
    /// Identifies the conflict the request concerns.
    /// </summary>
    public long ConflictId { get; set; }
    public long ReportId { get; set; }
    /// <summary>
    /// Page and PageSize are passed through unchecked, so zero or negative values reach the handler
    /// as they are.
    /// </summary>
    public int Page { get; set; }
    public int PageSize { get; set; }

    /// <summary>
    ///     Validates the request; no checks are done and null is returned.
    /// </summary>
    public ActionResponse Validate(ActionRequest request)
    {
        // A null result is the only outcome, so every request is accepted here.
        return null;
    }
}
