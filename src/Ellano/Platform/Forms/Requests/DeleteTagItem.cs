/*
 * Request identifying a tag item to delete by item and tag ids, tag and parent tag names, and
 * LobName and RefId strings.
 */
namespace Ellano.Platform.Forms.Requests;

public class DeleteTagItem : Data.BaseRequest
{
    public long TagItemId { get; set; }
    public long TagId { get; set; }
    public string? TagName { get; set; }
    public string? ParentTagName { get; set; }
    public string LobName { get; set; }
    public string RefId { get; set; }
}
