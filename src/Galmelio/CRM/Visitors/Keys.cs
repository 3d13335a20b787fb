using Ellano.Platform.Keys;

namespace Galmelio.CRM.Visitors
{
	/// <summary>
	/// Segments shared by every visitor key. VisitorManager looks the visitor templates up by the
	/// template provider key's text, "Galmelio_Extension_CRM_CRM_TemplateProvider_Visitors".
	/// </summary>
	static class KeyParameters
	{
		public static string Company = "Galmelio";
		public static ModuleType ModuleType = ModuleType.Extension;
		public static string Module = "CRM";
		public static string App = "CRM";
	}

	/// <summary>
	/// App keys of the visitors module.
	/// </summary>
	public static class Apps
	{
		public static UniqueKey Visitors = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.App, "Visitors");
	}

	/// <summary>
	/// Form action keys of the visitor action providers.
	/// </summary>
	public static class Actions
	{
		public static UniqueKey VisitorPhonenumberVerify = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "VisitorPhonenumberVerify");
		public static UniqueKey UpdateVisitorBeenHere = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "UpdateVisitorBeenHere");
		public static UniqueKey VisitorStageChangeAndUpDateContacts = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "VisitorStageChangeAndUpDateContacts");
		public static UniqueKey FeedBack = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "FeedBack");
	}

	/// <summary>
	/// Template provider keys.
	/// </summary>
	public static class TemplateProviders
	{
		public static UniqueKey Visitors = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.TemplateProvider, "Visitors");
	}
}
