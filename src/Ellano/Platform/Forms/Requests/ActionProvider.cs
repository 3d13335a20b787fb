/*
 * Request record that ties an action provider to a form by id, with a type code, an ordering index
 * and an active flag.
 */
namespace Ellano.Platform.Forms.Requests;

public class ActionProvider : Data.BaseRequest
{
    public long ActionProviderId { get; set; }
    public long FormActionProviderId { get; set; }
    public long FormId { get; set; }
    public int ActionProviderType { get; set; }
    public int ActionProviderIndex { get; set; }
    public bool IsActive { get; set; }
}
