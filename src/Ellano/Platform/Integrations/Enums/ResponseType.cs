/*
 * Response formats, JSON object, JSON array or XML, numbered from 1.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum ResponseType
    {
        JSONobject = 1,
        JSONarray = 2,
        XML = 3,
    }
}
