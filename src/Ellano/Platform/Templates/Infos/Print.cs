/*
 * Carries an HTML string and a page title as a serializable object.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Infos
{
    [Serializable]
    public class Print : BaseInfo
    {
        public string Html { get; set; }

        public string PageTitle { get; set; }
    }
}
