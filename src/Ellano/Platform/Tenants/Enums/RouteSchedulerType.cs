/*
 * Route scheduling by date or by day, numbered from 1.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum RouteSchedulerType
{
	DateWise = 1,      
	DayWise = 2
}
