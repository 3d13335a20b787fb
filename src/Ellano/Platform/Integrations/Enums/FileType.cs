/*
 * File formats with lowercase names, so ToString yields text such as txt or json.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum FileType
    {
        txt = 1,
        xml = 2,
        csv = 3,
        json = 4,
    }
}
