
/*
 * Sort direction, Normal = 1 or Reverse = 2; zero names none.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum SortType
{
	Normal = 1,
	Reverse = 2
}
