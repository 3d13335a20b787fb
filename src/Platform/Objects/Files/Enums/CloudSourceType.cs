/*
 * Cloud file sources numbered from 1, so 0 has no name.
 */
namespace Platform.Objects.Files.Enums
{
    public enum CloudSourceType
    {
        UniCloud = 1,

        Google = 2,

        DropBox = 3,
    }
}
