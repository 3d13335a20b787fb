namespace Ellano.Platform.Apps.Enums;

/// <summary>
/// Stage reason applies on moving forward, backward or both (stagereason.reasontype).
/// </summary>
public enum ReasonType
{
    Forward = 1,
    Backward = 2,
    Both = 3
}
