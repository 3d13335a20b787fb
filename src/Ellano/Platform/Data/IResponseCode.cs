/*
 * Exposes a read-only code, message and ResponseStatus that describe an outcome.
 */
namespace Ellano.Platform.Data
{
    public interface IResponseCode
    {
        string ResponseCode { get; }
        string Message { get; }
        ResponseStatus Status { get; }
    }
}
