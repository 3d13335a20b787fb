/*
 * Names a file provider by its name, controller class name and unique id.
 */
namespace Ellano.Platform.Files.Requests
{
    public class FileProvider
    {
        public string ProviderName { get; set; }
        public string ControllerClass { get; set; }
        public string UniqueId { get; set; }
    }
}
