/*
 * Numbers the kinds of comment entry from 1 to 9; the last three names reuse earlier values.
 */
namespace Ellano.Platform.Comments.Enums
{
    public enum CommentType
    {
        Comment = 1,
        Create = 2,
        Update = 3,
        Delete = 4,
        Call = 5,
        Notification = 6,
        Mail = 7,
        Meeting = 8,
        Event = 9, //handles event invite requests as comment

        /// <summary>
        /// Added equals Create (2), so ToString on either may print either name.
        /// </summary>
        Added = Create,
        Edited = Update,
        Deleted = Delete
    }
}
