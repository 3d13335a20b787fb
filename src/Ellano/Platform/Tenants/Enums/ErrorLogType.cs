
/*
 * Log levels. Info is 5, so numeric order places it after Fatal.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum ErrorLogType
{
	Debug = 1,
	Warn = 2,
	Error = 3,
	Fatal = 4,
	Info = 5,
}
