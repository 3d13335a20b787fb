/*
 * Carries automation options for a request, holding just a StopLoop flag.
 */
namespace Ellano.Platform.Data
{
    public class AutomationSettings
    {   
        public bool StopLoop { get; set; }
    }
}
