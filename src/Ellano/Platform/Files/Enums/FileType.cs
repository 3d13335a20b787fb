namespace Ellano.Platform.Files.Enums
{
    /// <summary>
    /// Represents the type of a file.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// Microsoft Word file.
        /// </summary>
        Word = 1,

        /// <summary>
        /// Microsoft Excel file.
        /// </summary>
        Sheet = 2,

        /// <summary>
        /// Portable Document Format file.
        /// </summary>
        PDF = 3,

        /// <summary>
        /// Joint Photographic Experts Group file.
        /// </summary>
        JPEG = 4,

        /// <summary>
        /// A folder or directory.
        /// </summary>
        Folder = 5
    }
}
