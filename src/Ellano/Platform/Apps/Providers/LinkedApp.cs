/*
 * Pairs an app's unique id string with a URL; both start null from the empty constructor.
 */
namespace Ellano.Platform.Apps.Providers
{
    public class LinkedApp
    {
        #region #1 Constructors 'Public'
        public LinkedApp()
        {
        }
        #endregion

        #region #2 Properties 'Public'
        public string AppUniqueId { get; set; }
        public string Url { get; set; }
        #endregion
    }
}
