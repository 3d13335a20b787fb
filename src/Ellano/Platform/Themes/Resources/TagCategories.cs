/*
 * Declares TagCategories, whose static Contacts string names one tag category.
 */
namespace Ellano.Platform.Themes.Resources
{
	public class TagCategories
	{
		public TagCategories() {}

        public static string Contacts = "EllanoCrm_Contacts";
    }
}
