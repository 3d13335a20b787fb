/*
 * States of a route schedule list, numbered 1 to 3; zero names none.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum RouteScheduleListStatus
{
	Created = 1,      
	Processed = 2,
	Closed = 3
}
