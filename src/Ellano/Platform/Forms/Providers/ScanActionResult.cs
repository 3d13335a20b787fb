/*
 * Holds a scan result as an untyped object, so callers must cast it.
 */
namespace Ellano.Platform.Forms.Providers
{
    public class ScanActionResult
    {
        public object ScanResult { get; set; }
    }
}
