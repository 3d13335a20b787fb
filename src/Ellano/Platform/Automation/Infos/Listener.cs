
/*
 * Plain data: a listener id, its template column, display name and employee flag.
 */
namespace Ellano.Platform.Automation.Infos
{
    public class Listener
    {
        public int ListenerId { get; set; }
        public string TemplateColumn { get; set; }
        public string DisplayName { get; set; }
        public bool IsEmployee { get; set; }
	}    

}
