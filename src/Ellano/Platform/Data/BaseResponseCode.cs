/*
 * Declares an empty class, internal by default because it has no access modifier.
 */
namespace Ellano.Platform.Data
{
     class BaseResponseCode
    {

    }
}
