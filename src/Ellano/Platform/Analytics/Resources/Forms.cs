/*
 * Defines two form keys in the UniqueType.Forms category, one for creating a report and one for
 * creating a report group, using the shared KeyParameters scope.
 */
using Ellano.Platform.Keys;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Resources
{
	public class Forms
	{

		public Forms() { }

		public static UniqueKey CreateReport = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Forms, "CreateReport");
		public static UniqueKey CreateReportGroup = new(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Forms, "CreateReportGroup");

	}
}
