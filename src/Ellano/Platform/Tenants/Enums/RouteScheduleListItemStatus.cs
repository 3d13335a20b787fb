/*
 * States of one route schedule list item, numbered 1 to 3.
 */
namespace Ellano.Platform.Tenants.Enums;

public enum RouteScheduleListItemStatus
{
	Processed = 1,      
	Unavailable = 2,
    Interacted = 3
}
