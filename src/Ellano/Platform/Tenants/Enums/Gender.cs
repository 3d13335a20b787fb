
/*
 * Gender values numbered 1 to 4; zero names no member.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum Gender
{
	Male = 1,
	Female = 2,
	Other = 3,
	MaleAndFemale = 4
}
