using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	/// <summary>
	/// Form keys built with UniqueType.Forms. The names match RoleSettings entries but form
	/// distinct keys.
	/// </summary>
	public class Forms
	{

		public Forms() { }

		public static UniqueKey CreateReport = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Forms, "CreateReport");
		public static UniqueKey CreateReportGroup = new(Constants.KeyParameters.Company, Constants.KeyParameters.ModuleType, Constants.KeyParameters.Module, Constants.KeyParameters.App, UniqueType.Forms, "CreateReportGroup");

	}
}
