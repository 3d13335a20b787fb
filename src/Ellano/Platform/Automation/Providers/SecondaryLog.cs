/*
 * Links a property of a parent doctype in a given app to a property of a related doctype, with a
 * priority flag. Template keeps a list of these.
 */
namespace Ellano.Platform.Automation.Providers
{
    public class SecondaryLog
    {
        public string ParentAppUniqueId { get; set; }
        public string ParentDoctype { get; set; }
        public string ParentDocProperty { get; set; }
        public string RelationDoctype { get; set; }
        public string RelationDocProperty { get; set; }
        public bool IsPriority { get; set; }
    }
}
